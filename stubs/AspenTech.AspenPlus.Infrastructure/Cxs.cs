// Stand-in for the host's case data: a case answers BatchGet(path, attribute) from the values put into it.
using System.Collections.Generic;

namespace AspenTech.AspenCxs
{
    public class CxsCase
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void BatchSet(string path, string attribute, object value)
        {
            _values[path + "|" + attribute] = value;
        }

        /// <summary>Returns the value put under path and attribute, or null when there is none.</summary>
        public object BatchGet(string path, string attribute)
        {
            object value;
            return _values.TryGetValue(path + "|" + attribute, out value) ? value : null;
        }
    }

    /// <summary>A node of a case, named by its dotted path.</summary>
    public class CxsNode
    {
        public CxsNode(CxsCase cxsCase, string path)
        {
            Case = cxsCase;
            Path = path;
        }

        public CxsCase Case { get; }

        public string Path { get; }
    }
}
