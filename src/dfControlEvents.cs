using System;
using UnityEngine;

#region Event Handlers

/// <summary>
/// EventHandlers define the method signatures that must match for
/// a call to an event.
/// </summary>

[dfEventCategory("Child Controls")]
public delegate void ChildControlEventHandler(dfControl container, dfControl child);

/// <summary>
/// Each handler signature carries a dfEventCategory; the string groups delegates, such as "General"
/// here.
/// </summary>
[dfEventCategory("General")]
public delegate void ControlCallbackHandler(dfControl control);

[dfEventCategory("Mouse Input")]
public delegate void ControlMultiTouchEventHandler(dfControl control, dfTouchEventArgs touchData);

[dfEventCategory("Drag and Drop")]
public delegate void DragEventHandler(dfControl control, dfDragEventArgs dragEvent);

[dfEventCategory("Focus")]
public delegate void FocusEventHandler(dfControl control, dfFocusEventArgs args);

#endregion

#region Convenience classes

/// <summary>
/// Attribute for specifying an event category
/// </summary>
[AttributeUsage(AttributeTargets.Delegate)]
public class dfEventCategoryAttribute : System.Attribute
{
    /// <summary>
    /// Gets the name of the category associated with this delegate object
    /// </summary>
    public string Category
    {
        get;
        // The private setter fixes the category once the constructor has run.
        private set;
    }

    /// <summary>
    /// AttributeUsage allows this only on delegates; the category string is stored exactly as
    /// given, for example "Focus".
    /// </summary>
    public dfEventCategoryAttribute(string category)
    {
        this.Category = category;
    }

}

#endregion
