// The start: plays Unity's part for the factory scene, with typed commands in place of the mouse, the
// panel's buttons, the moving parts and the PLC's program.
using System;
using System.Globalization;
using System.Linq;
using cakeslice;
using UnityEngine;

// Invariant culture makes float.Parse accept, and the report print, a dot as the decimal point on
// any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var plc = FactoryScene.Start(args.Length > 0 ? args[0] : "127.0.0.1.1.1");
GameObject Find(string name) => Player.objects.Find(o => o.name == name);
bool On(string word) => word == "on" || (word == "off" ? false : throw new FormatException("say on or off"));
// One frame before the first report starts the scripts and lets AdsConnection open its link in
// LateUpdate.
Player.Frame();
Report();
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    // An empty line leaves a empty, so a[0] throws and is reported as not done, like any other bad
    // command.
    var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Looked up anew for each command, since reload builds new objects.
    var panel = Find("Panel").GetComponent<SimMaster>();
    try
    {
        switch (a[0])
        {
            case "start": panel.StartButtonPressed(); break;
            case "enable": panel.EnableFactory(On(a[1])); break;
            case "bottle": panel.EnableExtraBottle(On(a[1])); break;
            case "reload": panel.ReloadTeachingFactory(); break;
            // Sets the field's text and then fires its submit event, as a submit from the field
            // would.
            case "netid": panel.amsNetIdInput.text = a[1]; panel.amsNetIdInput.onSubmit.Invoke(a[1]); break;
            case "mouse": Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0); break;
            case "move": Find(a[1]).transform.position = new Vector3(float.Parse(a[2]), float.Parse(a[3]), float.Parse(a[4])); break;
            // Converts the text to the type the symbol already holds: rBeltVelocity holds a float,
            // so "plc rBeltVelocity 2" stores 2f; an unknown name throws.
            case "plc": plc.symbols[a[1]] = Convert.ChangeType(a[2], plc.symbols[a[1]].GetType()); break;
            // Runs whole frames until the game clock passes the given seconds, so the number of
            // frames follows Time.deltaTime.
            case "run": for (float end = Time.time + float.Parse(a[1]); Time.time < end;) Player.Frame(); break;
            default: throw new FormatException("unknown command");
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("not done: " + e.Message);
    }
    Report();
}

void Report()
{
    var ads = AdsConnection.Instance;
    var hover = Find("System").GetComponent<HoverManager>();
    var tip = hover.hoverPanel;
    Console.WriteLine($"""
        {(ads.Connected ? "connected to" : "not connected, target")} {ads.targetAmsNetId}
        plc: {string.Join(", ", plc.symbols.Select(s => $"{s.Key}={s.Value}"))}
        tooltip: {(tip.gameObject.activeSelf ? $"\"{hover.hoverText.text}\" size {tip.sizeDelta} at {tip.position}" : "hidden")}
        outlines on: {string.Join(", ", Player.objects.Where(o => o.GetComponent<Outline>()?.enabled == true).Select(o => o.name))}
        turntable {Find("Turntable").transform.localEulerAngles}, belt offset {Find("Belt").GetComponent<ScrollMaterial>().scrolledMat.mainTextureOffset}, lamp {Find("Lamp").GetComponent<MeshRenderer>().materials[0].name}, bottle active {Find("Bottle").activeSelf}, version {Find("Panel").GetComponent<SimMaster>().versionText.text}
        """);
}
