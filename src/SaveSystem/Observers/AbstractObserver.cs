/*
 * Base for save-system observers that hook the static SaveController save and load events in the
 * constructor and unhook them in Dispose. Because the events are static, an observer that is never
 * disposed stays subscribed and reachable.
 */
using GALMEZA.Game.SaveLoadModule;
using System;

namespace SaveSystem.Observers
{
	public abstract class AbstractObserver : IDisposable
	{
		protected abstract string SAVE_KEY { get; }

		protected AbstractObserver()
		{
			SaveController.OnSave += OnSaveHandler;
			SaveController.OnLoad += OnLoadHandler;
		}
		/// <summary>
		/// Use normal call SaveController.WriteKey
		/// </summary>
		protected abstract void OnSaveHandler(int saveID);
		/// <summary>
		/// Use normal call SaveController.GetKey
		/// </summary>
		protected abstract void OnLoadHandler(int Id);

		protected abstract void ApplySnapshot();

		public void Dispose()
		{
			SaveController.OnSave -= OnSaveHandler;
			SaveController.OnLoad -= OnLoadHandler;
		}
	}
}
