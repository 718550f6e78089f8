// Stand-in for a PLC runtime on port 851, held in this process under its AMS Net ID: the symbols it
// declares and their values. The host (the example or a test) creates it and plays its program.
using System.Collections.Generic;

public class Plc
{
    public static readonly Dictionary<string, Plc> running = new();
    public readonly Dictionary<string, object> symbols = new();

    public Plc(string amsNetId) => running[amsNetId] = this;
}
