/*
 * Checks the factory scene end to end. Each test holds the mouse at a point for some frames, moves
 * parts and sets PLC symbols directly, then asserts on the symbols the scripts wrote, on the hover
 * state and on transforms and materials. Player, Time, Input and Plc.running are static and
 * shared, so tests must not run in parallel, and Time.time keeps growing from test to test.
 */
using cakeslice;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FactoryTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this rebuilds the scene on a new PLC before
    /// each one.
    /// </summary>
    readonly Plc plc = FactoryScene.Start("127.0.0.1.1.1");

    static GameObject Find(string name) => Player.objects.Find(o => o.name == name);
    static Transform Part(string name) => Find(name).transform;
    static void Move(string name, float x, float y) => Part(name).position = new Vector3(x, y, 0);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static HoverManager Hover => Get<HoverManager>("System");
    static AdsConnection Ads => AdsConnection.Instance;
    static bool Hovered => Get<Outline>("Sensor").enabled || Hover.hoverPanel.gameObject.activeSelf;
    bool Symbol(string name) => (bool)plc.symbols[name];

    /// <summary>
    /// The mouse stays at (x, y) for every frame; at the 30 frames a second the tests expect, 30
    /// frames is about one second.
    /// </summary>
    static void Run(int frames, float x = 0, float y = 0)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        while (frames-- > 0) Player.Frame();
    }

    [Fact]
    public void HoverShowsOutlineAndTooltipAfterTheDelayOnlyAndHidesOnLeave()
    {
        Run(15, 3);
        Run(30);
        Assert.False(Hovered);
        Run(32, 3);
        Assert.True(Get<Outline>("Sensor").enabled);
        Assert.Equal("Sensor", Hover.hoverText.text);
        // By the TMPro stub, "Sensor" measures 6 × 10 = 60 wide and one line of 20 high.
        Assert.Equal("(60.00, 20.00)", Hover.hoverPanel.sizeDelta.ToString());
        Assert.Equal("(3.00, 5.00, 0.00)", Hover.hoverPanel.position.ToString());
        Run(1);
        Assert.False(Hovered);
        Get<HoverAction>("Sensor").hoverText = new string('x', 30);
        Run(32, 3);
        // Thirty characters measure 300 wide, so 200 here is an upper bound on the panel's width.
        Assert.Equal(200, Hover.hoverPanel.sizeDelta.x);
    }

    [Fact]
    public void PositionTooltipShowsPositionRelativeToStart()
    {
        // One frame first, so the tracker records the start (0, 3, 0); after the move act_pos is
        // (1.5, 0, 0).
        Run(1);
        Move("Slider", 1.5f, 3);
        Run(32, 1.5f, 3);
        Assert.Equal("(1.50, 0.00, 0.00)", Hover.hoverText.text);
    }

    [Fact]
    public void PositionalSwitchReadsActiveLowUpToLimitPlusThreshold()
    {
        // 2.4 lies within the threshold past limit 2 and reads false; 2.6 lies beyond it and reads
        // true.
        Move("Slider", 2.4f, 3);
        Run(2);
        Assert.False(Symbol("bSliderLimit"));
        Move("Slider", 2.6f, 3);
        Run(1);
        Assert.True(Symbol("bSliderLimit"));
    }

    [Fact]
    public void RotationalSwitchReadsActiveLowWithinThresholdOfLimit()
    {
        Part("Turntable").localEulerAngles = new Vector3(0, 89.9f, 0);
        Run(2);
        Assert.False(Symbol("bTurntableLimit"));
        Part("Turntable").localEulerAngles = new Vector3(0, 45, 0);
        Run(1);
        Assert.True(Symbol("bTurntableLimit"));
    }

    [Fact]
    public void SensorIsTrueWhileATaggedPartIsInsideOnly()
    {
        Find("Bottle").SetActive(true);
        // At (3, 0) the bottle's box overlaps the sensor's; back at (5, 0) it has left, and with
        // tag Other it does not count.
        Move("Bottle", 3, 0);
        Run(2);
        Assert.True(Symbol("bSensor"));
        Move("Bottle", 5, 0);
        Run(1);
        Assert.False(Symbol("bSensor"));
        Find("Bottle").tag = "Other";
        Move("Bottle", 3, 0);
        Run(1);
        Assert.False(Symbol("bSensor"));
    }

    [Fact]
    public void TurntableTurnsAtRotateVectorTimesVelocityOrOnlyByItselfWithTestOverride()
    {
        plc.symbols["bTurntableEnable"] = true;
        plc.symbols["rTurntableVelocity"] = 30f;
        // About 2 s at 30 degrees a second about y gives 60; the override at 90 for about 1 s adds
        // some 90 more, hence 140 to 160.
        Run(61);
        Assert.Equal("(0.00, 60.00, 0.00)", Part("Turntable").localEulerAngles.ToString());
        Get<Rotator>("Turntable").testOverride = true;
        Get<Rotator>("Turntable").testVelocity = 90;
        Run(31);
        Assert.InRange(Part("Turntable").localEulerAngles.y, 140, 160);
    }

    [Fact]
    public void BeltOffsetMovesByVelocityTimesFactorPerSecond()
    {
        plc.symbols["bBeltEnable"] = true;
        plc.symbols["rBeltVelocity"] = 2f;
        Run(31);
        // A velocity of 2 for about 1 s moves the offset by -0.2, which is 0.1 per unit of
        // velocity and second, toward negative y.
        Assert.Equal(-0.2f, Get<ScrollMaterial>("Belt").scrolledMat.mainTextureOffset.y, 3);
    }

    [Fact]
    public void LampSwitchesMaterialOnlyWhenTheVariableChanges()
    {
        var lamp = Get<MeshRenderer>("Lamp");
        plc.symbols["bLamp"] = true;
        Run(2);
        Assert.Equal("Lamp on", lamp.materials[0].name);
        lamp.materials = new[] { new Material("Other") };
        Run(2);
        Assert.Equal("Other", lamp.materials[0].name);
    }

    [Fact]
    public void FrameRateIsSetWithVSyncOff()
    {
        Application.targetFrameRate = -1;
        Run(2);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(1f / 30, Time.deltaTime);
    }

    [Fact]
    public void PanelPulsesStartFollowsEnableAndWritesStatus()
    {
        var panel = Get<SimMaster>("Panel");
        Run(1);
        panel.StartButtonPressed();
        panel.EnableFactory(true);
        Run(5);
        Assert.True(Symbol("bStart") && Symbol("bEnable") && Symbol("bSafe") && Symbol("bProductionMode"));
        Run(2);
        Assert.False(Symbol("bStart"));
        Assert.Equal("v1.0", panel.versionText.text);
    }

    [Fact]
    public void ExtraBottleStopsCollidingThenGoesInactiveAFrameLater()
    {
        var panel = Get<SimMaster>("Panel");
        panel.EnableExtraBottle(true);
        Move("Bottle", 3, 0);
        Run(2);
        // Turning the bottle off leaves it active in this frame and deactivates it in the next,
        // after which the sensor reads false.
        panel.EnableExtraBottle(false);
        Assert.True(Find("Bottle").activeSelf);
        Run(1);
        Assert.False(Find("Bottle").activeSelf);
        Assert.False(Symbol("bSensor"));
    }

    [Fact]
    public void NetIdEntryMovesOnlyToANewValidId()
    {
        var input = Get<SimMaster>("Panel").amsNetIdInput;
        var other = new Plc("127.0.0.2.1.1");
        foreach (var symbol in plc.symbols) other.symbols[symbol.Key] = symbol.Value;
        Run(1);
        // A five-part ID is refused, and the current ID changes nothing; a new valid ID drops the
        // link at once, and the next frame connects to it.
        input.onSubmit.Invoke("127.0.0.2.1");
        input.onSubmit.Invoke("127.0.0.1.1.1");
        Assert.True(Ads.Connected);
        input.onSubmit.Invoke("127.0.0.2.1.1");
        Assert.False(Ads.Connected);
        Run(1);
        Assert.True(Ads.Connected);
        Assert.Equal("127.0.0.2.1.1", Ads.targetAmsNetId);
    }

    [Fact]
    public void ReloadClosesTheConnectionAndBuildsTheSceneAnew()
    {
        Run(1);
        var connection = AdsConnection.Instance;
        var slider = Find("Slider");
        // Reload takes effect at once: the old connection is closed and a new Slider exists before
        // any frame runs.
        Get<SimMaster>("Panel").ReloadTeachingFactory();
        Assert.False(connection.Connected);
        Assert.NotSame(slider, Find("Slider"));
        Run(1);
        Assert.True(Ads.Connected);
    }

    [Fact]
    public void ExchangeReadsWritesBothWaysAndReconnectsAfterALostPlc()
    {
        var lamp = Get<SwitchMaterial>("Lamp");
        // The Both binding first reads bLamp as true, and assigning false then writes it;
        // bSliderLimit, a Write symbol, is overwritten with the switch's false.
        lamp.var = new AdsBool { Name = "bLamp", Type = AdsVariableType.Both };
        plc.symbols["bBeltEnable"] = plc.symbols["bSliderLimit"] = plc.symbols["bLamp"] = true;
        Run(1);
        Assert.True(Get<ScrollMaterial>("Belt").enable.Value && lamp.var.Value);
        Assert.False(Symbol("bSliderLimit"));
        lamp.var.Value = false;
        Run(1);
        Assert.False(Symbol("bLamp"));
        plc.symbols["bLamp"] = true;
        // With the PLC gone, the reconnect in LateUpdate throws, is caught and leaves the link
        // closed; once the PLC is back, reconnecting reads the true that was set meanwhile.
        Plc.running.Remove("127.0.0.1.1.1");
        Run(2);
        Assert.False(Ads.Connected);
        Plc.running["127.0.0.1.1.1"] = plc;
        Run(1);
        Assert.True(Ads.Connected && lamp.var.Value);
    }

    [Fact]
    public void AmsNetIdPartsAreNumbersUpTo255() => Assert.False(AdsConnection.isValidAmsNetId("1.2.3.4.5.256"));
}
