// scratch (to be deleted)
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class HomePagesScratch : GameSession
{
    static void DumpTo(string file, string path)
    {
        var m = typeof(Program).GetMethod("Dump", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string) }, null);
        var old = Console.Out; var sw = new StringWriter(); Console.SetOut(sw);
        try { m.Invoke(null, new object[] { path }); } finally { Console.SetOut(old); }
        File.WriteAllText("/tmp/hp/" + file, sw.ToString());
    }

    [Fact]
    public void Explore()
    {
        var log = new StringWriter(); var old = Console.Out; Console.SetOut(log);
        try
        {
            AtHome();
            string[] steps = (Environment.GetEnvironmentVariable("HP_STEPS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries);
            int n = 0;
            foreach (string s in steps)
            {
                if (s.StartsWith("click ")) { GameObject go = GameObject.Find(s.Substring(6)); if (go == null) Console.WriteLine("SCRATCH no object " + s); else UICamera.Click(go); }
                else if (s.StartsWith("wait ")) RunFor(double.Parse(s.Substring(5)));
                else if (s.StartsWith("dump")) DumpTo("dump" + (n++) + ".txt", s.Length > 5 ? s.Substring(5) : null);
            }
        }
        finally { Console.SetOut(old); File.WriteAllText("/tmp/hp/log.txt", log.ToString()); }
    }
}
