/*
 * Holds one named value, either a string or a 32-bit integer, tied to its parent node, in the
 * "name"=value form that ToString writes. Text starting with dword: is parsed as hex into an int,
 * and anything else becomes a string with surrounding quotes removed, so a key read from text can
 * be written back in the same form. The type field, set by the text constructor, the int
 * constructor or SetValue, decides which accessors succeed and how two keys compare.
 * GetKeyStrValue reads a value from a node's sub-keys and falls back to a main-registry default.
 */
using System;

namespace UltraViewEVP.Configuration.Registry
{
    public class VWRegistryKey
    {
        VWRegistryNode parent;
        string name = string.Empty;
        object value;
        /// <summary>
        /// Holds typeof(string) or typeof(int), and decides how value is cast, printed and
        /// compared.
        /// </summary>
        private Type type;

        /// <summary>
        /// The node's own sub-key wins over the default, and a missing default becomes an empty
        /// string, so the result is never null.
        /// </summary>
        public static string GetKeyStrValue(VWRegistryNode node, string keyName)
        {
            //first get default
            string curKeyValue = VWRegistry.GetDefault(VWRegistry.Section.MainRegistry, keyName);

            if (curKeyValue == null)
            {
                curKeyValue = string.Empty;
            }

            if (node.SubKeys.ContainsKey(keyName))
            {
                curKeyValue = node.SubKeys[keyName].KeyValueStr;
            }

            return curKeyValue;
        }

        public VWRegistryKey()
        {
            parent = null;
            value = "";
            name = "";
            type = typeof(string);
        }


        public VWRegistryKey(VWRegistryNode parent, string name, string value)
        {
            this.parent = parent;
            this.name = name;
            // Hex parse: "dword:0000001A" gives 26, and "dword:FFFFFFFF" gives -1, which X8 in
            // ToString prints back as FFFFFFFF; non-hex digits make int.Parse throw.
            if (value.StartsWith("dword:"))
            {
                value = value.Replace("dword:", "");
                this.value = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
                type = typeof(int);                
            }
            else
            {
                if (value.StartsWith("\"") && value.EndsWith("\""))
                {
                    value = value.Substring(1, value.Length - 2);
                }
                // Trim runs after the quotes are stripped, so spaces inside them are dropped too;
                // a doubled backslash collapses, turning C:\\dir into C:\dir.
                this.value = value.Trim().Replace("\\\\", "\\");
                type = typeof(string);
            }
        }


        public VWRegistryKey(VWRegistryNode parent, string name, int value)
        {
            this.parent = parent;
            this.name = name;
            this.value = value;
            type = typeof(int);
        }

        public string KeyName
        {
            get
            {
                return name;
            }
        }

        public object KeyValue
        {
            get
            {
                return value;
            }
        }

        public int KeyValueInt
        {
            get
            {
                // value is a boxed object, so this check turns an invalid int cast on a string
                // value into a FormatException.
                if (type != typeof(int))
                {
                    throw (new System.FormatException("Key value is not an integer"));
                }

                return (int)value;
            }
        }

        public string KeyValueStr
        {
            get
            {
                return value.ToString();
            }
        }


        public VWRegistryNode Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Parses like the text constructor but leaves doubled backslashes as written.
        /// </summary>
        public void SetValue(string value)
        {
            if (value.StartsWith("dword:"))
            {
                value = value.Replace("dword:", "");
                this.value = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
                type = typeof(int);
            }
            else
            {
                if (value.StartsWith("\"") && value.EndsWith("\""))
                {
                    value = value.Substring(1, value.Length - 2);
                }
                this.value = value.Trim();
                type = typeof(string);
            }
        }

        public override string ToString()
        {
            string valStr = "";
            if (type == typeof(string))
            {
                // Backslashes are doubled, as the constructor collapses them on reading.
                valStr = "\"" + value.ToString().Replace("\\", "\\\\") + "\"";
            }
            else if (type == typeof(int))
            {
                valStr = "dword:" + ((int)value).ToString("X8");
            }

            return "\"" + name + "\"=" + valStr;
        }


        /// <summary>
        /// Returns -2 when the two keys hold different types; otherwise the result's sign orders
        /// them, with strings compared ignoring case and outer spaces.
        /// </summary>
        public int CompareTo(VWRegistryKey registryKey)
        {
            int returnCode = 0;

            if (this.type != registryKey.type)
            {
                returnCode = -2;
            }
            else
            {
                if (type == typeof(string))
                {
                    try
                    {
                        // For example " abc" and "ABC" both become "ABC" and compare as 0.
                        returnCode = KeyValue.ToString().ToUpper().Trim().CompareTo(registryKey.KeyValue.ToString().ToUpper().Trim());
                    }
                    catch (Exception)
                    {
                        Console.WriteLine(KeyValue);
                    }
                }
                else if (type == typeof(int))
                {
                    if ((int)KeyValue == (int)registryKey.KeyValue)
                    {
                        returnCode = 0;
                    }
                    else if ((int)KeyValue < (int)registryKey.KeyValue)
                    {
                        returnCode = -1;
                    }
                    else
                    {
                        returnCode = 1;
                    }
                }
            }

            return returnCode;
        }
    }
}
