/*
 * Empty PropertyAttribute subclass, used as the [ReadOnly] tag on inspector fields.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {

}
