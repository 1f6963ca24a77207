using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Port 0 lets the system pick a free loopback port, and check_version replies with 1.1, newer
    /// than the 1.0 that Play sets.
    /// </summary>
    static readonly WebApplication server = AppsServer.Start("http://127.0.0.1:0", "1.1");

    // Starts the game as ./start.sh does, through the server stand-in, and feeds it the commands.
    static string Play(params string[] commands)
    {
        // Every Play points the proxy back at this server, which undoes ServerDown or another
        // server set by an earlier test.
        HttpClient.DefaultProxy = new WebProxy(server.Urls.First());
        Application.version = "1.0";
        CameraDevice.Instance.hasTorch = true;
        PlayerPrefs.DeleteAll();
        Mgl.I18n.InitConfig();
        var output = new StringWriter();
        Console.SetOut(output);
        Host.Start();
        foreach (var command in commands) Host.Run(command);
        return output.ToString();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Finds the first Text under the named object; if no object has that name, Find gives null and
    /// this throws instead of returning a label.
    /// </summary>
    static string Label(string name) => Find(name).GetComponentInChildren<Text>().text;
    static Animator Model(string name) => Find(name + "Model").GetComponent<Animator>();
    /// <summary>
    /// Takes the last output line that starts with kind and returns its last space-separated word,
    /// trimmed of a trailing \r; for "[log] Screenshot saved /x/a.png" that is "/x/a.png".
    /// </summary>
    static string Saved(string output, string kind) => output.Split('\n').Last(l => l.StartsWith(kind)).Split(' ').Last().Trim();

    static void ServerDown()
    {
        // Binding and then stopping a listener yields a loopback port where nothing listens, so
        // requests through this proxy fail to connect, as with no network.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        HttpClient.DefaultProxy = new WebProxy("http://" + closed.LocalEndpoint);
        closed.Stop();
    }

    [Fact]
    public void MenuIsLocalizedWithVersionAndActivateButton()
    {
        Play();
        Assert.Equal("Play", Label("Play"));
        Assert.Equal("Animals come alive", Label("Header"));
        // The Version label shows Application.version, which Play set to 1.0.
        Assert.Equal("1.0", Label("Version"));
        Assert.NotNull(Find("Activate"));
    }

    [Fact]
    public void PlayClosesMenuAndOpensHelpOnlyTheFirstTime()
    {
        Play("click Play");
        Assert.Null(Find("Menu"));
        Assert.NotNull(Find("Help"));
        Host.Run("click HelpButton");
        // Calling click_Play again in the same run, after Help was closed, must not open Help a
        // second time.
        Find("ButtonController").GetComponent<ButtonController>().click_Play();
        Assert.Null(Find("Help"));
    }

    [Fact]
    public void HelpButtonTogglesHelpAndItsSprite()
    {
        Play("click HelpButton");
        Assert.NotNull(Find("Help"));
        // While Help is open the button's override sprite is the one named close; closing Help
        // clears it to null.
        Assert.Equal("close", Find("HelpButton").GetComponent<Image>().overrideSprite.name);
        Host.Run("click HelpButton");
        Assert.Null(Find("Help"));
        Assert.Null(Find("HelpButton").GetComponent<Image>().overrideSprite);
    }

    [Fact]
    public void KillClearsPrefsAndBuildsSceneAgain()
    {
        Play("click Play");
        var help = Find("Help");
        Host.Run("click Kill");
        // Uses UnityEngine.Object's bool conversion, which is false for a destroyed object, so the
        // Help from before Kill must be gone even though the reference is not null.
        Assert.False(help);
        Assert.False(PlayerPrefs.HasKey("run_count"));
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void LanguageButtonRelabelsEverythingAndAnUnknownLocaleChangesNothing()
    {
        // The de button must leave the English labels unchanged; ru then relabels both the Play
        // button and the language header.
        Play("click de");
        Assert.Equal("Play", Label("Play"));
        Host.Run("click ru");
        Assert.Equal("Играть", Label("Play"));
        Assert.Equal("Язык", Label("HeaderLang"));
    }

    [Fact]
    public void ActivationCodeIsRefusedByTheServerAndNeverActivates()
    {
        Play("click Activate", "type Code 12345", "click Submit");
        // While the request is pending the button reads Checking... and cannot be pressed; wait 1
        // lets the reply arrive.
        Assert.Equal("Checking...", Label("Submit"));
        Assert.False(Find("Submit").GetComponent<Button>().interactable);
        Host.Run("wait 1");
        Assert.Equal("This code is not valid.", Label("Error"));
        Assert.Equal("Activate", Label("Submit"));
        Assert.False(Find("ButtonController").GetComponent<Activate>().isActivated());
        ServerDown();
        Host.Run("click Submit");
        Host.Run("wait 1");
        // After ServerDown the same submit cannot connect, so the error text changes to the
        // connection message.
        Assert.Equal("No connection to the server. Check the internet and try again.", Label("Error"));
    }

    [Fact]
    public void UpdateCanvasShowsOnlyForANewerVersion()
    {
        Play("wait 1");
        // Version 1.0 is older than the 1.1 the server reports, so the update canvas appears.
        Assert.NotNull(Find("UpdateCanvas"));
        Application.version = "1.1";
        // Kill rebuilds the scene, so each later check starts without the canvas; equal versions,
        // then an unreachable server, must both leave it hidden.
        Host.Run("click Kill");
        Host.Run("wait 1");
        Assert.Null(Find("UpdateCanvas"));
        ServerDown();
        Application.version = "1.0";
        Host.Run("click Kill");
        Host.Run("wait 1");
        Assert.Null(Find("UpdateCanvas"));
        // A reply without a version hides the canvas too.
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var nameOnly = builder.Build();
        // This server answers every POST with the bare name and no version part after the
        // separator.
        nameOnly.MapPost("/", () => "selvefen");
        nameOnly.Urls.Add("http://127.0.0.1:0");
        nameOnly.StartAsync().Wait();
        HttpClient.DefaultProxy = new WebProxy(nameOnly.Urls.First());
        Host.Run("click Kill");
        Host.Run("wait 1");
        Assert.Null(Find("UpdateCanvas"));
    }

    [Fact]
    public void TrackingShowsFreeModelsAndTheActivationBlockForPaidOnes()
    {
        Play("track Wolf found");
        // A free target shows its model at full health of 100; a paid one shows the activation
        // block instead of a model.
        Assert.Equal(100, Find("WolfModel").GetComponent<Player>().getCurrentHealth());
        Host.Run("track Bear found");
        Assert.Null(Find("BearModel"));
        Assert.NotNull(Find("ActivateBlock"));
        Host.Run("track Wolf lost");
        Assert.Null(Find("WolfModel"));
        Assert.Null(Find("ActivateBlock"));
    }

    [Fact]
    public void JoystickShowsWithExactlyOneTarget()
    {
        Play();
        // The joystick is shown only while exactly one target is tracked: none hides it, one shows
        // it, two hide it again.
        Assert.Null(Find("Joystick"));
        Host.Run("track Wolf found");
        Assert.NotNull(Find("Joystick"));
        Host.Run("track Hare found");
        Assert.Null(Find("Joystick"));
    }

    [Fact]
    public void JoystickButtonsSetTheAnimatorAndTenIdleSecondsSetState4()
    {
        Play("track Wolf found");
        var animator = Model("Wolf");
        foreach (var (button, state) in new[] { ("A", 1), ("B", 2), ("C", 3) })
        {
            Host.Run("press " + button);
            // Buttons A, B and C set State to 1, 2 and 3 with Click 1 while held; releasing sets
            // Click back to 0.
            Assert.Equal((1, state), (animator.parameters["Click"], animator.parameters["State"]));
            Host.Run("release " + button);
            Assert.Equal(0, animator.parameters["Click"]);
        }
        // Eleven seconds without input exceed the ten idle seconds, which set Click 1 and State 4.
        Host.Run("wait 11");
        Assert.Equal((1, 4), (animator.parameters["Click"], animator.parameters["State"]));
    }

    [Fact]
    public void AnimalsOfOtherClassesFightUntilTheLoserDies()
    {
        // The Hare is moved 0.5 units, close enough to the Wolf of another class to fight; five
        // seconds end it with the Hare at 0 health, an empty bar and the die state.
        var output = Play("track Wolf found", "track Hare found", "move Hare 0.5 0 0", "wait 5");
        Assert.Equal(0, Find("HareModel").GetComponent<Player>().getCurrentHealth());
        Assert.Equal(0, Find("HareModel").GetComponent<Player>().HealthBar.fillAmount);
        Assert.Equal("die", Model("Hare").state);
        Assert.Contains("[sound] wolf_attack", output);
        Assert.Contains("[sound] hare_die", output);
        // Once the Hare is moved 10 units away, no HealthBar object is left in the scene.
        Host.Run("move Hare 10 0 0");
        Assert.Null(Find("HealthBar"));
        // A friend coming close to the wolf does not stop its fight with the hare.
        Play("track Wolf found", "track Hare found", "move Hare 0.5 0 0", "track Dog found", "move Dog -0.7 0 0", "wait 5");
        Assert.Equal(0, Find("HareModel").GetComponent<Player>().getCurrentHealth());
    }

    [Fact]
    public void SameClassBefriendsAndFoodIsEaten()
    {
        // Wolf and Dog end in the friend state and the Hare in the eat state; all three are
        // compared in one tuple.
        var output = Play("track Wolf found", "track Dog found", "move Dog 0.5 0 0", "track Hare found", "track Carrot found", "move Carrot 10.5 0 0", "wait 1");
        Assert.Equal(("friend", "friend", "eat"), (Model("Wolf").state, Model("Dog").state, Model("Hare").state));
        Assert.Contains("[sound] dog_friend", output);
        Assert.Contains("[sound] hare_eat", output);
    }

    [Fact]
    public void LightsToggleTheTorchAndHideWithoutOne()
    {
        // Carriage returns are dropped so the check holds with either line ending; the two torch
        // lines must end the output.
        Assert.EndsWith("[torch] on\n[torch] off\n", Play("click Lights", "click Lights").Replace("\r", ""));
        CameraDevice.Instance.hasTorch = false;
        // The rebuilt scene asks the camera again, and with no torch the Lights button is left
        // out.
        Host.Run("click Kill");
        Assert.Null(Find("Lights"));
    }

    [Fact]
    public void CameraButtonSwitchesToTheFrontCameraAndBack()
    {
        var output = Play("click Camera", "click Camera");
        // The first click must start the front camera before the second starts the back one.
        Assert.True(output.IndexOf("CAMERA_FRONT started") < output.IndexOf("CAMERA_BACK started"));
    }

    [Fact]
    public void ScreenshotIsSavedShownAndShared()
    {
        var output = Play("click Screenshot");
        Assert.Contains("[sound] shutter", output);
        // The path from the saved log line must name a file that really exists on disk.
        Assert.True(File.Exists(Saved(output, "[log] Screenshot saved")));
        Assert.NotNull(Find("Picture").GetComponent<RawImage>().texture);
        // Share, after a fresh screenshot, logs a [share] line whose path must also exist.
        Assert.True(File.Exists(Saved(Play("click Screenshot", "click Share"), "[share]")));
    }

    [Fact]
    public void WatermarkedScreenshotHidesTheInterfaceWhileCaptured()
    {
        var output = Play("click Screenshot3");
        // Single requires exactly one [screen] capture, and it must not include the UI object.
        Assert.DoesNotContain("UI", output.Split('\n').Single(l => l.StartsWith("[screen]")));
        Assert.True(File.Exists(Saved(output, "[gallery]")));
        var picture = (Texture2D)Find("Picture").GetComponent<RawImage>().texture;
        // In Unity's texture coordinates GetPixel(0, 0) is the bottom-left corner, so bottom right
        // must be white and bottom left black.
        Assert.Equal(Color.white, picture.GetPixel(picture.width - 1, 0));
        Assert.Equal(Color.black, picture.GetPixel(0, 0));
        // The UI hidden for the capture is back afterwards.
        Assert.NotNull(Find("UI"));
    }

    [Fact]
    public void LinksOpenTheSiteStoreMailAndVideo()
    {
        // ru is chosen first, so the site link carries the ru path.
        var output = Play("click ru", "click Site", "click Rate", "click Feedback", "click Instructions");
        Assert.Contains("[url] http://site.example/ru/demo/", output);
        Assert.Contains("[url] market://details?id=com.example.animals", output);
        Assert.Contains("[url] mailto:help@support.example?subject=Feedback%2FSuggestion&body=%0A%0A%0A%0A------%20Do%20not%20remove", output);
        Assert.Contains("[movie] demo.mp4 full screen on RGBA(0, 0, 0, 1)", output);
    }

    [Fact]
    public void EscapeSendsTheAppBackOnAndroidOnly()
    {
        // Play leaves the platform as Android; the test switches to iPhone and then sets Android
        // back, because later tests share this static value.
        Assert.Contains("moveTaskToBack(True)", Play("key Escape"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.DoesNotContain("moveTaskToBack", Play("key Escape"));
        Application.platform = RuntimePlatform.Android;
    }

    [Fact]
    public void ARScriptsSetUpTheirObjects()
    {
        Assert.Contains("Setting BehaviourComponentFactory", Play());
        Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
        // Every shared material of the MaskOut renderer must be the one named mask.
        Assert.All(Find("MaskOut").GetComponent<Renderer>().sharedMaterials, m => Assert.Equal("mask", m.name));
        Assert.Null(Find("Wolf").GetComponent<MeshRenderer>());
        Assert.Null(Find("Wolf").GetComponent<MeshFilter>());
        Assert.Null(Find("Word").GetComponent<MeshRenderer>());
        Assert.Null(Find("Word").transform.Find("Text"));
        // The eyewear behaviour on ARCamera must be the same object as the static Instance.
        Assert.Same(Find("ARCamera").GetComponent<DigitalEyewearBehaviour>(), DigitalEyewearBehaviour.Instance);
        Assert.NotNull(Find("ARCamera").GetComponent<VuforiaBehaviour>());
    }
}
