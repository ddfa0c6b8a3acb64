using System;
using System.Collections.Generic;
using System.IO;
using UltraViewEVP.Configuration.Registry;

// Compares an expected registry export with an actual one and prints each difference.
if (args.Length != 2) {
    Console.WriteLine("usage: RegistryCompare <expected.reg> <actual.reg>");
    return 1;
}

VWRegistry expected = new VWRegistry(File.ReadAllText(args[0]));
VWRegistry actual = new VWRegistry(File.ReadAllText(args[1]));
List<VWRegistryDiff> diffs = expected.CompareTo(actual);
foreach (VWRegistryDiff diff in diffs) {
    Console.WriteLine(diff.ToString());
}
Console.WriteLine(diffs.Count + " differences");
return 0;
