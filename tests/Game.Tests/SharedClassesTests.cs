using System.Linq;
using GALMEZA.Portable.Pool;
using GALMEZA.Services.Billings;
using GALMEZA.Reusable.Scriptable;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The shared own classes (singletons, the state machine) through the game code that uses them.
public class SharedClassesTests
{
    [Fact]
    public void PoolSingletonIsCreatedOnFirstUseAndOutlivesSceneLoads()
    {
        TestWorld.Start();
        TestWorld.Scene("First", () => new GameObject("Ground"));
        Assert.Null(Object.FindObjectOfType<SmartPool>());

        var prefab = Engine.BuildAsset(() => new GameObject("Crate"));
        GameObject crate = SmartPool.Instance.Spawn(prefab);
        SmartPool pool = Object.FindObjectOfType<SmartPool>();
        Assert.NotNull(pool);
        Assert.Equal("Crate", crate.name);

        SmartPool.Instance.Despawn(crate);
        Assert.False(crate.activeSelf);
        Assert.Same(crate, SmartPool.Instance.Spawn(prefab));
        Assert.True(crate.activeSelf);

        Engine.RegisterScene("Second", () => new GameObject("Other ground"));
        SceneManager.LoadScene("Second");
        TestWorld.Frames(2);
        Assert.True(SmartPool.HasInstance);
        Assert.Same(pool, SmartPool.Instance);
    }

    [Fact]
    public void AmbientSoundStateMachineFadesFromOneStateToTheNext()
    {
        TestWorld.Start();
        var ocean = ScriptableObject.CreateInstance<FadingAudioEvent>();
        ocean.Clips = new[] { AudioClip.Create("Waves", 441000, 1, 44100, false) };
        ocean.FadeSpeed = 10f;
        var beach = ScriptableObject.CreateInstance<FadingAudioEvent>();
        beach.Clips = new[] { AudioClip.Create("Gulls", 441000, 1, 44100, false) };
        beach.FadeSpeed = 10f;

        SoundStateMachine machine = null;
        AudioSource first = null, second = null;
        TestWorld.Scene("Island", () =>
        {
            var go = new GameObject("Ambient");
            machine = go.AddComponent<SoundStateMachine>();
            first = go.AddComponent<AudioSource>();
            second = new GameObject("Second").AddComponent<AudioSource>();
            machine.ActiveAudioSource = first;
            machine.LastAudioSource = second;
            TestWorld.Set(machine, "possibleStates", new[]
            {
                new PairStateSound { state = AmbientSoundState.Ocean, AudioEvent = ocean },
                new PairStateSound { state = AmbientSoundState.Beach, AudioEvent = beach },
            });
        });
        machine.InitializeStateMachine();

        machine.SetState(AmbientSoundState.Ocean);
        TestWorld.Frames(60);
        Assert.True(first.isPlaying);
        Assert.Equal("Waves", first.clip.name);
        Assert.True(first.volume > 0.85f);

        machine.SetState(AmbientSoundState.Beach);
        TestWorld.Frames(60);
        Assert.Equal("Gulls", second.clip.name);
        Assert.True(second.isPlaying);
        Assert.True(second.volume > 0.85f);
        Assert.True(first.volume < 0.1f);

        machine.SetState(AmbientSoundState.Beach);
        Assert.True(second.volume > 0.85f);
    }

    [Fact]
    public void DialogSceneLoadsOnFirstUseAndItsWindowCloses()
    {
        TestWorld.Start();
        Engine.RegisterScene(Scenes.ERROR_DIALOG, () =>
        {
            var window = new GameObject("Small", typeof(RectTransform)).AddComponent<GameDialogWindow>();
            TestWorld.Set(window, "_titleText", new GameObject("Title").AddComponent<Text>());
            TestWorld.Set(window, "_messageText", new GameObject("Message").AddComponent<Text>());
            TestWorld.Set(window, "_confirmButton", new GameObject("Confirm").AddComponent<Button>());
            var cancel = new GameObject("Cancel").AddComponent<Button>();
            TestWorld.Set(window, "_cancelButton", cancel);
            TestWorld.Set(window, "_cancelText", cancel.gameObject.AddComponent<Text>());
            foreach (Transform t in new[] { "Title", "Message", "Confirm", "Cancel" }.Select(n => GameObject.Find(n).transform))
                t.SetParent(window.transform);
            window.gameObject.SetActive(false);
            TestWorld.Set(new GameObject("Dialog").AddComponent<GameDialog>(), "_smallWindow", window);
        });
        TestWorld.Scene("Menu", () => new GameObject("Billing").AddComponent<BillingManager>());
        Assert.False(GameDialog.HasInstance);

        BillingManager.Instance.ShowVerificationDialog();
        BillingManager.Instance.ShowVerificationDialog();
        TestWorld.Frames(3);
        Assert.Single(Object.FindObjectsOfType<GameDialog>());
        var shown = GameDialog.Instance.GetDialog(GameDialog.Size.Small);
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal("Payment Verification", GameObject.Find("Title").GetComponent<Text>().text);
        Assert.Equal("Close", GameObject.Find("Cancel").GetComponent<Text>().text);

        Assert.True(Taps.Tap(GameObject.Find("Cancel")));
        Assert.False(shown.gameObject.activeSelf);
    }
}
