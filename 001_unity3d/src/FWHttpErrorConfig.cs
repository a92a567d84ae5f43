/*
 * Serializable configuration that maps integer keys to error items, each carrying a code, a
 * message and a description.
 */
using System.Collections.Generic;

[System.Serializable]
public class FWHttpErrorConfig : ConfigurationBase
{ 
    public FWHttpErrorConfig()
        : base()
    { 
    } 

    /// <summary>
    /// Null until set, because the constructor leaves it unassigned.
    /// </summary>
    public Dictionary<int, FWHttpErrorItem> ErrorDictionary { get; set; }
}

[System.Serializable]
public class FWHttpErrorItem
{ 
    public FWHttpErrorItem() { }

    public int Code { get; set; }

    public string Message { get; set; }

    public string Description { get; set; }  

}
