/*
 * Marker attribute for serialized fields, carrying no data of its own.
 */
using UnityEngine;

public class TermDropdownAttribute : PropertyAttribute { }
