namespace UltraViewEVP.Configuration.Registry {
    /// <summary>
    /// Represents the difference between two registries
    /// </summary>
	public class VWRegistryDiff {
        /// <summary>
        /// Enumeration defining diff types
        /// </summary>
		public enum DiffTypes {NO_NODE, NO_KEY, DIFF_KEY, DIFF_TYPE};
        /// <summary>
        /// Expected value (base)
        /// </summary>
		private object expected;
        /// <summary>
        /// Another value
        /// </summary>
		private object actual;
        /// <summary>
        /// name of the node that has the difference
        /// </summary>
		private string nodeName="";
        /// <summary>
        /// difference type
        /// </summary>
        private DiffTypes type = DiffTypes.DIFF_KEY;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">difference type</param>
        /// <param name="nodeName">node name</param>
        /// <param name="expected">expected value</param>
		public VWRegistryDiff(DiffTypes type, string nodeName, object expected) {
			// The expected value is a VWRegistryKey for NO_KEY and the string full path for
			// NO_NODE, so its type depends on the diff kind.
			this.type=type;
			this.nodeName=nodeName;
			this.expected=expected;
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">difference type</param>
        /// <param name="nodeName">node name</param>
        /// <param name="expected">expected value</param>
        /// <param name="actual">actual value</param>
		public VWRegistryDiff(DiffTypes type, string nodeName, object expected, object actual) {
			this.nodeName = nodeName;
			this.type=type;
			this.expected=expected;
			this.actual=actual;
		}
        /// <summary>
        /// diff type property
        /// </summary>
        public DiffTypes DiffType {
            get { return this.type; }
        }

        /// <summary>
        /// expected value property
        /// </summary>
		public object Expected {
			get { return this.expected; }
		}

        /// <summary>
        /// actual value property
        /// </summary>
		public object Actual {
			get { return this.actual; }
		}
   
        /// <summary>
        /// node name property
        /// </summary>
		public string NodeName {
			get { return this.nodeName; }
		}

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>string represanting difference</returns>
		public override string ToString() {
			// Expected must be non-null, because ToString is called on it without a check.
			string retString = string.Empty;
			retString+="Difference of type "+type.ToString()+"\n";
			retString+="Expected:"+expected.ToString()+"\n";
			// Actual is omitted for NO_NODE and NO_KEY diffs, which are built with the
			// three-argument constructor.
			if(actual!=null) {
				retString+="Actual:"+actual.ToString()+"\n";
			}
			// The cast holds only because NO_KEY and DIFF_KEY diffs always store a VWRegistryKey
			// as expected; DIFF_TYPE also does but gets no node suffix.
			if(this.type==DiffTypes.NO_KEY || this.type == DiffTypes.DIFF_KEY) {
				retString+=" in node "+((VWRegistryKey)expected).Parent.FullName;
			}
			return retString;
		}
	}
}
