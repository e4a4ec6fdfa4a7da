/*
 * Drives the player through the on-screen controls of a running game and checks that the input
 * singleton's axis values, its movement state, the player's position and the stealth post-process
 * volume follow each hold, release and tap.
 */
using GALMEZA.Game.Person;
using UnityEngine;
using Xunit;

// The on-screen controls driving the player's input and controller.
public class PlayerControlsTests
{
    [Fact]
    public void HeldJoystickWalksThePlayerForwardUntilReleased()
    {
        var run = new Player().ToMenu().ToGame();
        PersonInput input = PersonInput.Instance;
        // The start position is taken before any input, so the walk is measured as a difference
        // from it.
        Vector3 start = input.transform.position;
        Assert.Equal(0f, input.VerticalInput);

        run.Do("hold Joystick 0 50", "wait 2");
        Assert.Equal(1f, input.VerticalInput);
        Assert.Equal(0f, input.HorizontalInput);
        Vector3 walked = input.transform.position - start;
        Assert.True(walked.z > 1f, "walked " + walked);
        // The walk stays level: the height may differ from the start by at most 0.1 either way.
        Assert.InRange(input.transform.position.y, start.y - 0.1f, start.y + 0.1f);

        run.Do("release Joystick");
        Assert.Equal(0f, input.VerticalInput);
        // Position right after release; a further second must move the player less than 0.01, so
        // the controller does not coast on.
        Vector3 stopped = input.transform.position;
        run.Do("wait 1");
        Assert.True((input.transform.position - stopped).magnitude < 0.01f);
    }

    [Fact]
    public void CrouchSetsTheCrouchStateAndTheStealthLook()
    {
        var run = new Player().ToMenu().ToGame();
        run.Do("tap Crouch");
        Assert.Equal(PersonInput.PersonMoveState.Crouch, PersonInput.Instance._moveState);
        Assert.True(PostProcessManager.Instance._stealthVolume.enabled);
        run.Do("tap Crouch");
        Assert.Equal(PersonInput.PersonMoveState.Walk, PersonInput.Instance._moveState);
        Assert.False(PostProcessManager.Instance._stealthVolume.enabled);
    }
}
