/*
 * Declares an empty attribute for marking serialized fields; it carries no data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemesTypeAttribute : PropertyAttribute
{
}
