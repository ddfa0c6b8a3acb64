/*
 * xUnit tests that parse registry-export text into a VWRegistry tree and check the tree shape, the
 * differences CompareTo reports, the per-section defaults, the rules for reading key values, and
 * that a tree written with ToString parses back to the same tree. Each test builds its own
 * registry from a string, most of them from the shared Device export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace UltraViewEVP.Configuration.Registry.Tests {
    public class VWRegistryTests {
        /// <summary>
        /// Joins the lines with CRLF and adds a final CRLF, so every line, including the last, is
        /// terminated.
        /// </summary>
        private static string Export(params string[] lines) {
            return string.Join("\r\n", lines) + "\r\n";
        }

        /// <summary>
        /// The first section becomes the root, the nested section repeats "Port", and the
        /// HKEY_OTHER section lies outside the root; the first test checks how each of these is
        /// handled.
        /// </summary>
        private static readonly string Device = Export(
            "Windows Registry Editor Version 5.00",
            "",
            "[HKEY_X\\VW]",
            "\"Name\"=\"C:\\\\dir\"",
            "\"Netmask\"=\"255.0.0.0\"",
            "",
            "[HKEY_X\\VW\\A\\B]",
            "\"Port\"=dword:0000001F",
            "\"Port\"=dword:00000002",
            "",
            "[HKEY_OTHER\\Z]",
            "\"Skip\"=\"1\"");

        [Fact]
        public void ParseBuildsTheTreeUnderTheRoot() {
            VWRegistry registry = new VWRegistry(Device);
            VWRegistryNode root = registry.Root;

            Assert.Equal("HKEY_X\\VW", root.FullName);
            VWRegistryNode b = root.SubNodes["A"].SubNodes["B"];
            Assert.Same(b, root.FindSubNode("HKEY_X\\VW\\A\\B"));
            // Hex 0000001F reads as 31, so the first "Port" is kept and the later value 2 is
            // dropped.
            Assert.Equal(31, b.SubKeys["Port"].KeyValue);
            Assert.Equal("C:\\dir", root.SubKeys["Name"].KeyValue);
            Assert.Null(root.FindSubNode("HKEY_OTHER\\Z"));
            // Key and subnode names come back in file order, and the duplicate "Port" adds no
            // second entry.
            Assert.Equal(new[] { "Name", "Netmask" }, root.SubKeys.Keys);
            Assert.Equal(new[] { "A" }, root.SubNodes.Keys);
        }

        [Fact]
        public void CompareReportsEachKindOfDifference() {
            // S and D differ in value (DIFF_KEY), T is a dword on one side and a string on the
            // other (DIFF_TYPE), M is missing from actual (NO_KEY) and Gone is missing from actual
            // (NO_NODE); Extra and New exist only in actual and add nothing.
            VWRegistry expected = new VWRegistry(Export("[HKEY_X]", "\"S\"=\"abc\"", "\"D\"=dword:1",
                "\"T\"=dword:2", "\"M\"=\"x\"", "[HKEY_X\\Gone]", "[HKEY_X\\Kept]"));
            VWRegistry actual = new VWRegistry(Export("[HKEY_X]", "\"S\"=\"abd\"", "\"D\"=dword:3",
                "\"T\"=\"2\"", "\"Extra\"=\"y\"", "[HKEY_X\\Kept]", "[HKEY_X\\New]"));

            List<VWRegistryDiff> diffs = expected.CompareTo(actual);

            Assert.Equal(new[] { VWRegistryDiff.DiffTypes.DIFF_KEY, VWRegistryDiff.DiffTypes.DIFF_KEY,
                VWRegistryDiff.DiffTypes.DIFF_TYPE, VWRegistryDiff.DiffTypes.NO_KEY, VWRegistryDiff.DiffTypes.NO_NODE },
                diffs.Select(d => d.DiffType));
            Assert.EndsWith(" in node HKEY_X", diffs[3].ToString());
            Assert.Contains("Expected:HKEY_X\\Gone", diffs[4].ToString());
        }

        [Fact]
        public void GetDefaultReadsEachSectionsResource() {
            Assert.Equal("255.255.255.0", VWRegistry.GetDefault(VWRegistry.Section.MainRegistry, "Netmask"));
            Assert.Equal("4001", VWRegistry.GetDefault(VWRegistry.Section.DigitalOutput, "TcpPort"));
            Assert.Null(VWRegistry.GetDefault(VWRegistry.Section.MainRegistry, "NoSuchKey"));
            // Netmask has a default only in MainRegistry, so every other section returns null for
            // it.
            foreach (VWRegistry.Section section in Enum.GetValues<VWRegistry.Section>()) {
                if (section != VWRegistry.Section.MainRegistry) {
                    Assert.Null(VWRegistry.GetDefault(section, "Netmask"));
                }
            }
        }

        [Fact]
        public void GetKeyStrValuePrefersTheStoredValueOverTheDefault() {
            VWRegistryNode root = new VWRegistry(Device).Root;

            // A stored value wins over a default, TimeZone falls back to its default, and an
            // unknown key gives an empty string rather than null.
            Assert.Equal("255.0.0.0", VWRegistryKey.GetKeyStrValue(root, "Netmask"));
            Assert.Equal("UTC", VWRegistryKey.GetKeyStrValue(root, "TimeZone"));
            Assert.Equal("", VWRegistryKey.GetKeyStrValue(root, "NoSuchKey"));
        }

        [Fact]
        public void EditedTreeWritesBackToTheSameTree() {
            VWRegistry registry = new VWRegistry(Device);
            VWRegistryNode added = registry.Root.AddSubNode("C");
            added.AddSubKey("Count", 4);
            added.AddSubKey("Label", "\"text\"");
            added.AddSubKey("Share", "\"\\\\\\\\srv\\\\share\"");
            // dword:10 is hex, so it reads back as 16.
            registry.Root.SubKeys["Netmask"].SetValue("dword:10");

            VWRegistry reparsed = new VWRegistry(registry.Root.ToString());

            // Comparing in both directions matters because keys and nodes that exist only in the
            // argument are not reported.
            Assert.Empty(registry.CompareTo(reparsed));
            Assert.Empty(reparsed.CompareTo(registry));
            Assert.Equal(16, reparsed.Root.SubKeys["Netmask"].KeyValueInt);
            Assert.Equal("\\\\srv\\share", reparsed.Root.SubNodes["C"].SubKeys["Share"].KeyValueStr);
            Assert.Equal("\"Port\"=dword:0000001F", reparsed.Root.FindSubNode("HKEY_X\\VW\\A\\B").SubKeys["Port"].ToString());
        }

        [Fact]
        public void KeyRulesTypesFirstValueAndCaseInsensitiveStrings() {
            VWRegistryNode root = new VWRegistry(Device).Root;
            // A string key has no integer form, so KeyValueInt throws.
            Assert.Throws<FormatException>(() => root.SubKeys["Name"].KeyValueInt);

            // Adding an existing key name keeps the first value.
            root.AddSubKey("Name", "\"other\"");
            Assert.Equal("C:\\dir", root.SubKeys["Name"].KeyValueStr);

            VWRegistry lower = new VWRegistry(Export("[HKEY_X]", "\"S\"=\"abc\""));
            // The comparison treats " ABC " and "abc" as equal.
            VWRegistry upper = new VWRegistry(Export("[HKEY_X]", "\"S\"=\" ABC \""));
            Assert.Empty(lower.CompareTo(upper));
        }
    }
}
