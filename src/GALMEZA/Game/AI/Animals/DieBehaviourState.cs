/*
 * Puts an animal into its dead state when health is exactly zero: it stops the animal, makes its
 * drop pickable, moves its collider to the interactable layer and sets the death animation. Exit
 * undoes the last three.
 */
namespace GALMEZA.Game.AI.Animals
{
	[System.Serializable]
	public class DieBehaviourState : SmartAIBehaviourState
	{
		public override States StateID => States.Die;

		public override bool IsActive()
		{
			return Entity.Health.Percents == 0;
		}

		public override void Enter()
		{
			SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			SetActive(false);
		}

		public void SetActive(bool state)
		{
			Entity.Move.SetSpeed(0);
			Entity.Drop.IsPickupAble = state;
			Entity.RigidCollider.gameObject.layer = state ? (int)Layers.PhysicLayers.Interactable : (int)Layers.PhysicLayers.Default;
			Entity.Animator.SetBool("IsDead", state);
		}
	}
}
