using UnityEngine;
using System;
using System.Xml.XPath;
using syvelin;

/// <summary>
/// ms object.
/// </summary>
public class msObject {
}

/// <summary>
/// ms object2.
/// </summary>
public class msObject2 {

    /// <summary>
    /// e result type2.
    /// </summary>
    public enum EResultType2 {
        /// <summary>
        /// Implicit values run from Object = 0 to All = 6.
        /// </summary>
        Object,
        Container,
        Nodes,
        Columns,
        Rows,
        Buttons,
        All
    }
}
