/*
 * Marker attribute for one field or property, inherited by subclasses and carrying no data.
 */
using System;
using UnityEngine;
using Chronos;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class GlobalClockAttribute : PropertyAttribute
{ 
    // Simple marker attribute.
}
