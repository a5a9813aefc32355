/*
 * Pool entry: a GameObject and the weight Pool.Fetch sums.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolVariable {
    public string name;
    public GameObject variable;
    public int chance;
}
