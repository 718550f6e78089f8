// The factory scene as the Inspector would have set it (the scene file is not in the repo), and the
// stand-in PLC that it is bound to.
using cakeslice;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class FactoryScene
{
    /// <summary>
    /// Short aliases, so each binding below reads Bool(name, Read) or Bool(name, Write).
    /// </summary>
    const AdsVariableType Read = AdsVariableType.Read, Write = AdsVariableType.Write;
    /// <summary>
    /// Kept for Build, which the scene table holds as a parameterless Action, so it cannot take the
    /// ID as an argument.
    /// </summary>
    static string netId;
    static Plc plc;

    // Starts the PLC, then loads the scene, whose bindings declare the PLC's symbols.
    public static Plc Start(string amsNetId)
    {
        // Both fields must be set before LoadScene, because this player's loading runs Build at
        // once.
        netId = amsNetId;
        plc = new Plc(amsNetId);
        Application.version = "1.0";
        // Start replaces entry 0 each time, so a later Start, as each test makes, rebuilds the
        // scene on its own new PLC.
        Player.scenes[0] = Build;
        SceneManager.LoadScene(0);
        return plc;
    }

    static AdsBool Bool(string name, AdsVariableType type)
    {
        // TryAdd gives a default only to a missing symbol, so a rebuild keeps the values already
        // held. The default's type, bool here and float in Real, is the type the example's plc
        // command parses into.
        plc.symbols.TryAdd(name, false);
        return new() { Name = name, Type = type };
    }

    static AdsReal Real(string name)
    {
        plc.symbols.TryAdd(name, 0f);
        return new() { Name = name, Type = Read };
    }

    /// <summary>
    /// Runs while Player.loading is set, so no Awake or OnEnable fires until every object exists
    /// and every field below is assigned.
    /// </summary>
    static void Build()
    {
        // At z = -10, looking along +z, the mouse at (x, y) casts a ray through world (x, y); at
        // (3, 0) it points at the sensor.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var system = new GameObject("System");
        system.AddComponent<AdsConnection>().targetAmsNetId = netId;
        system.AddComponent<SetTargetFrameRate>();
        var tooltip = new GameObject("Tooltip");
        var hover = system.AddComponent<HoverManager>();
        // Adding a RectTransform replaces the object's Transform, so the tooltip's transform is
        // this panel.
        hover.hoverPanel = tooltip.AddComponent<RectTransform>();
        hover.hoverText = tooltip.AddComponent<TextMeshProUGUI>();

        var bottle = new GameObject("Bottle") { tag = "Behalter" };
        bottle.transform.position = new Vector3(5, 0, 0);
        // At (5, 0, 0) this half-unit box is clear of the sensor's unit box at (3, 0, 0): the
        // centres are 2 apart, more than (0.5 + 1) / 2.
        bottle.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        bottle.AddComponent<Rigidbody>();
        // Components of an inactive object are not found, so the bottle neither touches the sensor
        // nor is hit by a ray until SetActive(true).
        bottle.SetActive(false);

        var panel = new GameObject("Panel");
        var master = panel.AddComponent<SimMaster>();
        master.enable = Bool("bEnable", Write);
        master.start = Bool("bStart", Write);
        master.safe = Bool("bSafe", Write);
        master.productionMode = Bool("bProductionMode", Write);
        master.amsNetIdInput = panel.AddComponent<TMP_InputField>();
        master.versionText = panel.AddComponent<TextMeshProUGUI>();
        master.extraBottle = bottle;

        var sensor = new GameObject("Sensor");
        sensor.transform.position = new Vector3(3, 0, 0);
        sensor.AddComponent<ProximitySensor>().var = Bool("bSensor", Write);
        sensor.AddComponent<Collider>().isTrigger = true;
        sensor.AddComponent<HoverAction>();
        sensor.AddComponent<Outline>();

        var belt = new GameObject("Belt").AddComponent<ScrollMaterial>();
        belt.enable = Bool("bBeltEnable", Read);
        belt.velocity = Real("rBeltVelocity");
        belt.scrolledMat = new Material("Belt");

        var turntable = new GameObject("Turntable");
        var rotator = turntable.AddComponent<Rotator>();
        rotator.enable = Bool("bTurntableEnable", Read);
        rotator.velocity = Real("rTurntableVelocity");
        rotator.rotateVector = new Vector3(0, 1, 0);
        var limitSwitch = turntable.AddComponent<RotationalLimitSwitch>();
        limitSwitch.axisXYZ = new Vector3(0, 1, 0);
        limitSwitch.limit = 90;
        limitSwitch.varSwitch = Bool("bTurntableLimit", Write);

        var lamp = new GameObject("Lamp");
        lamp.AddComponent<MeshRenderer>().materials = new[] { new Material("Lamp off") };
        var lampSwitch = lamp.AddComponent<SwitchMaterial>();
        lampSwitch.var = Bool("bLamp", Read);
        lampSwitch.offMaterial = new Material("Lamp off");
        lampSwitch.onMaterial = new Material("Lamp on");

        var slider = new GameObject("Slider");
        slider.transform.position = new Vector3(0, 3, 0);
        var positionSwitch = slider.AddComponent<PositionalLimitSwitch>();
        positionSwitch.limit = 2;
        positionSwitch.varSwitch = Bool("bSliderLimit", Write);
        slider.AddComponent<RelativePositionTracker>();
        slider.AddComponent<PositionHoverAction>();
        slider.AddComponent<Collider>();
        slider.AddComponent<Outline>();
    }
}
