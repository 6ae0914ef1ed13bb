/*
 * Holds one statement's text and whether it is true.
 */
using UnityEngine;

public class Statement {
    public string statement = string.Empty;
    public bool truth;
}
