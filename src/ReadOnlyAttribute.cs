/*
 * Empty PropertyAttribute marker placed on inspector fields in this program.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {

}
