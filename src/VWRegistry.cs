using System;
using System.Collections.Generic;
using System.Text;

namespace UltraViewEVP.Configuration.Registry {
    using System.Resources;
    /// <summary>
    ///  Class to parse VideoWave Registry and compare to other registries
    /// </summary>
    public class VWRegistry {
        /// <summary>
        /// Registry sections
        /// </summary>
        public enum Section {
            /// <summary>
            /// The numeric values start at zero and follow declaration order; GetDefault switches
            /// on the names, so reordering members does not change lookups.
            /// </summary>
            AccessVideo = 0, AudioStorage, ComPorts, DataStorage, DigitalInput, DigitalOutput, PluginStorage, Logs, MainRegistry, NetworkInterfaces, RTSP,
            Storage, VideoProcessing, VideoStorage
        }

        /// <summary>
        /// root node 
        /// </summary>
        private VWRegistryNode rootNode;	

		/// <summary>
		/// Separator characters
		/// </summary>
		private char[] linesSeparators =  { '\n' };
		private char[] nodesSeparators =  { '\\' };

		public VWRegistry() {
		}

        /// <summary>
        /// Initialize registry oject from string text
        /// </summary>
        /// <param name="registry">string registry to be parsed</param>
		public VWRegistry(string registry) {
			ParseContent(registry);			
		}

        /// <summary>
        /// root node property
        /// </summary>
		public VWRegistryNode Root {
			get { return rootNode; }
		}

        /// <summary>
        /// Get default value for a registry key
        /// </summary>
        /// <param name="section">Section</param>
        /// <param name="keyName">key name</param>
        /// <returns>string defualt valued</returns>
		public static string GetDefault(Section section,string keyName) {
			// Stays empty for a section with no case; a listed section returns whatever
			// ResourceManager.GetString gives, which is null when the key is not in that resource.
			string defaultValue=String.Empty;
			switch(section) {
				case Section.VideoProcessing:
					defaultValue=VideoProcessingDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.AccessVideo:
					defaultValue=AccessVideoDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.VideoStorage:
					defaultValue=VideoStorageDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.Logs:
					defaultValue=LogDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.AudioStorage:
					defaultValue=AudioStorageDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.ComPorts:
					defaultValue=ComPortDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.DataStorage:
					defaultValue=DataStorageDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.DigitalInput:
					defaultValue=DigitalInputDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.DigitalOutput:
					defaultValue=DigitalOutputDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.MainRegistry:
					defaultValue=RegistryDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.NetworkInterfaces:
					defaultValue=NetworkInterfaceDefualts.ResourceManager.GetString(keyName);
					break;
				case Section.PluginStorage:
                    defaultValue = PluginStorageDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.RTSP:
					defaultValue=RTSPDefaults.ResourceManager.GetString(keyName);
					break;
				case Section.Storage:
					defaultValue=StorageDefaults.ResourceManager.GetString(keyName);
					break;
			}
			return defaultValue;
		}		

        /// <summary>
        /// Parse registry
        /// </summary>
        /// <param name="registry">string to parse</param>
		protected void ParseContent(string registry) {
			// Lines split on '\n' only, so each line may keep a trailing '\r'; the header branches
			// strip it.
			string[] lines=registry.Split(linesSeparators);
			VWRegistryNode currentNode=null;
			foreach(string line in lines) {
				if(line.StartsWith("[HKEY")) { // node registry
					// The first "[HKEY" header becomes the root; every later header is placed
					// under it or kept outside it.
					if(rootNode==null) {
						string formattedLine=line.Replace("[", string.Empty).Replace("]", string.Empty);
						formattedLine=formattedLine.Replace("\r", string.Empty).Trim();
						this.rootNode=new VWRegistryNode(formattedLine,null);
						currentNode=rootNode;
					}
					else {
						string formattedLine=line.Replace("[", string.Empty).Replace("]", string.Empty).Trim();
						formattedLine=formattedLine.Replace("\r", string.Empty).Trim();
						// A header is treated as a child when it starts with the root name and a
						// separator; Substring then drops both, e.g. "HKEY_X\A\B" under root
						// "HKEY_X" leaves "A\B".
						if(formattedLine.StartsWith(rootNode.Name+"\\")) {	// node belongs to root node
							formattedLine=formattedLine.Substring(rootNode.Name.Length+1).Trim();
							currentNode = rootNode;
							// Each path segment is walked or created, so a header for a deep path
							// also creates any missing parents.
							string[] subnodes = formattedLine.Split(nodesSeparators);
							foreach(string node in subnodes) {
								string cleanNodeName = node.Trim();
								if(currentNode.SubNodes.ContainsKey(cleanNodeName)) {
									currentNode=currentNode.SubNodes[cleanNodeName];
								}
								else {
									currentNode=currentNode.AddSubNode(cleanNodeName);
								}
							}
						}
						else {	// node does not belong to root node .. it will not be significant to this comparison
							// A detached node with no parent; values read under it stay out of the
							// tree.
							currentNode=new VWRegistryNode(formattedLine,null);
						}
					}
				}
				else {
					// A value line needs a quote followed by '=', and an earlier header, since
					// currentNode is null before the first one.
					if(line.Contains("\"=") && currentNode.FullName.Contains(this.rootNode.Name)) {	// the node is valid for this comparison
						// Skips the opening quote and ends before the closing one, e.g.
						// "\"Port\"=dword:1" gives key "Port".
						string key = line.Substring(1,line.IndexOf("\"=")-1).Trim();
						// The value keeps everything after the first '=', including quotes or a
						// type prefix.
						string value=line.Substring(line.IndexOf("=")+1).Trim();
						// The first occurrence of a repeated key wins; later ones are dropped.
						if(!currentNode.SubKeys.ContainsKey(key)) {
							currentNode.AddSubKey(key,value);
						}
					}
				}
			}
		}
		/// <summary>
		/// Only this tree's sections and values are checked against other, so anything present only
		/// in other is never reported.
		/// </summary>
		public List<VWRegistryDiff> CompareTo(VWRegistry other) {
			return this.rootNode.CompareTo(other.rootNode);
		}

	}

}
