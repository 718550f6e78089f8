// Stand-in for Beckhoff's ADS client (TwinCAT.Ads), which no registry here serves: only what
// AdsConnection calls. Instead of an ADS router it reaches the stand-in PLCs held in this process.
using System;
using System.Collections.Generic;

namespace TwinCAT.Ads;

public class AdsErrorException : Exception
{
    public AdsErrorException(string message) : base(message) { }
}

public class AdsClient
{
    string target;

    public bool IsConnected => target != null && Plc.running.ContainsKey(target);

    public void Connect(string netId, int port)
    {
        if (port != 851 || !Plc.running.ContainsKey(netId)) throw new AdsErrorException($"Target {netId}:{port} not found");
        target = netId;
    }

    public void Disconnect() => target = null;

    public object ReadValue(string symbolPath, Type type) => Convert.ChangeType(Symbols(symbolPath)[symbolPath], type);

    public void WriteValue(string symbolPath, object value) => Symbols(symbolPath)[symbolPath] = value;

    Dictionary<string, object> Symbols(string symbolPath) => IsConnected && Plc.running[target].symbols.ContainsKey(symbolPath)
        ? Plc.running[target].symbols : throw new AdsErrorException($"Symbol {symbolPath} not found on {target}");
}
