using System;
using System.Collections.Generic;

namespace UltraViewEVP.Configuration.Registry {
    /// <summary>
    /// Represents a node from the VW registry
    /// </summary>
	public class VWRegistryNode {
        /// <summary>
        /// node parent
        /// </summary>
		private VWRegistryNode parent;
        /// <summary>
        /// subnodes
        /// </summary>
		private Dictionary<string,VWRegistryNode> subnodes = new Dictionary<string,VWRegistryNode>();
        /// <summary>
        /// key-value pairs
        /// </summary>
		private Dictionary<string,VWRegistryKey> subkeys = new Dictionary<string,VWRegistryKey>();
        /// <summary>
        /// node name
        /// </summary>
		private string name = string.Empty;

		public VWRegistryNode() {
			this.name = string.Empty;
			this.parent = null;
		}

        /// <summary>
        /// Initialize node
        /// </summary>
        /// <param name="name">node name</param>
        /// <param name="parent">node parent</param>
		public VWRegistryNode(string name , VWRegistryNode parent) {
			this.name = name;
			this.parent = parent;
		}

        /// <summary>
        /// Super node property
        /// </summary>
		public VWRegistryNode SuperNode {
			get { return this.parent; }
		}

        /// <summary>
        /// name property
        /// </summary>
		public string Name {
			get { return this.name; }
			set { this.name = value; }
		}

        /// <summary>
        /// Name with subnodes
        /// </summary>
		public string FullName {
			// Joins names with a backslash up to the root, e.g. root "HKEY_X", child "A",
			// grandchild "B" gives "HKEY_X\A\B".
			get {
				if(parent!=null) {
					return parent.FullName + "\\" + Name;
				}
				else {
					return this.Name;
				}
			}
		}

        /// <summary>
        /// subnodes property
        /// </summary>
		public Dictionary<string,VWRegistryNode> SubNodes {
			get { return this.subnodes; }
		}

        /// <summary>
        /// subkeys propety
        /// </summary>
		public Dictionary<string,VWRegistryKey> SubKeys {
			get { return this.subkeys; }
		}

        /// <summary>
        /// Compares one node with other
        /// </summary>
        /// <param name="otherNode">other node to compare to</param>
        /// <returns>List of distinct differences</returns>
		public List<VWRegistryDiff> CompareTo(VWRegistryNode otherNode) {
			List<VWRegistryDiff> diffs = new List<VWRegistryDiff>();

			// Nodes match by full path, compared with the culture-sensitive string CompareTo;
			// different paths yield one NO_NODE diff and no deeper search.
			if(this.FullName.CompareTo(otherNode.FullName)==0) { // node only added if they are the same node 
				foreach(KeyValuePair<string,VWRegistryKey> pair in this.SubKeys) {
					if(otherNode.SubKeys.ContainsKey(pair.Key)) {
						VWRegistryKey otherKey=otherNode.SubKeys[pair.Key];
						// -2 is handled as a value type mismatch and any other non-zero result as
						// a changed value; VWRegistryKey.CompareTo must keep that meaning.
						int result = pair.Value.CompareTo(otherKey);
						if(result==-2) {
							diffs.Add(new VWRegistryDiff(VWRegistryDiff.DiffTypes.DIFF_TYPE,otherNode.FullName,pair.Value,otherKey));
						}
						else if(result!=0) {
							diffs.Add(new VWRegistryDiff(VWRegistryDiff.DiffTypes.DIFF_KEY,otherNode.FullName,pair.Value,otherKey));
						} 
					} else {
						// NO_KEY carries only the expected key; Actual stays null.
						diffs.Add(new VWRegistryDiff(VWRegistryDiff.DiffTypes.NO_KEY,otherNode.FullName,pair.Value));
					}
				}
				foreach(KeyValuePair<string,VWRegistryNode> pair in this.SubNodes) {
					if(otherNode.SubNodes.ContainsKey(pair.Key)) {
						VWRegistryNode otherSubNode=otherNode.SubNodes[pair.Key];
						// Children are matched by name, so their full paths agree and recursion
						// proceeds into them.
						diffs.AddRange(pair.Value.CompareTo(otherSubNode));
					} else {
						// A missing child produces one diff for itself; its own keys and
						// sub-sections are not listed separately.
						diffs.Add(new VWRegistryDiff(VWRegistryDiff.DiffTypes.NO_NODE,otherNode.FullName,pair.Value.FullName));
					}
				}
			}
			else {
				diffs.Add(new VWRegistryDiff(VWRegistryDiff.DiffTypes.NO_NODE,otherNode.FullName,this.FullName));
			}
			return diffs;
		}

        /// <summary>
        /// Adds a subnode to this node
        /// </summary>
        /// <param name="name">node name</param>
        /// <returns>node</returns>
		public VWRegistryNode AddSubNode(string name) {
			VWRegistryNode newNode=null;
			// Returns the existing child for a duplicate name instead of replacing it, so values
			// already read are kept.
			if(this.subnodes.ContainsKey(name)) {
				newNode=this.subnodes[name];
			}
			else {
				newNode = new VWRegistryNode(name,this);
				this.subnodes.Add(name,newNode);
			}
			return newNode;
		}

        /// <summary>
        /// Add subkey
        /// </summary>
        /// <param name="key">key name</param>
        /// <param name="value">value</param>
		public void AddSubKey(string key, string value) {
			// Repeated keys are ignored; the first value stays.
			if(subkeys.ContainsKey(key)) {
				return;
			}
			this.subkeys.Add(key,new VWRegistryKey(this,key,value));
		}
        /// <summary>
        /// Add subkey
        /// </summary>
        /// <param name="key">key name</param>
        /// <param name="value">value</param>
		public void AddSubKey(string key, int value) {
			if(subkeys.ContainsKey(key)) {
				return;
			}
			this.subkeys.Add(key,new VWRegistryKey(this,key,value));
		}


        /// <summary>
        /// Finds a node in the tree with the specified path
        /// </summary>
        /// <param name="name">node path</param>
        /// <returns>node or null if not found</returns>
		public VWRegistryNode FindSubNode(string name) {
			VWRegistryNode node=null;
			// Matches the full path, not the short name, so callers must pass e.g. "HKEY_X\A".
			if(this.FullName.CompareTo(name)==0) {
				node=this;
			}
			else {
				// Depth-first search that stops at the first match.
				foreach(VWRegistryNode sub in this.SubNodes.Values) {
					node=sub.FindSubNode(name);
					if(node!=null) {
						break;
					}
				}
			}
			return node;
		}

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>string representing node</returns>
		public override string ToString() {
			// Keys are written before sub-sections, in dictionary order, joined with '\n' without
			// '\r'.
			string registryNode = "[" + this.FullName + "]";
			foreach(VWRegistryKey key in this.SubKeys.Values) {
			    registryNode+= "\n" + key.ToString();
			}
			foreach(VWRegistryNode node in this.SubNodes.Values) {
				registryNode+= "\n" + node.ToString();
			}
			return registryNode;
		}
	}
}
