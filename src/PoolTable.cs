using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weighted table of actions or events, kept as an asset; ActionManager works on a clone of it.
/// </summary>
public class PoolTable : ScriptableObject
{
    [Header("Pool Variables")]
    public List<PoolVariable> poolVariables;

    /// <summary>
    /// Compares the variables, since an unlock array holds other PoolVariable objects than the table.
    /// </summary>
    public bool Contains(PoolVariable poolVariable)
    {
        return poolVariables.Exists(v => v.variable == poolVariable.variable);
    }

    public void AddVariable(PoolVariable poolVariable)
    {
        poolVariables.Add(poolVariable);
    }

    /// <summary>
    /// Removes every entry that holds the object, so that a unique entry comes up only once.
    /// </summary>
    public void RemoveVariable(GameObject variable)
    {
        poolVariables.RemoveAll(v => v.variable == variable);
    }
}
