/// <summary>
/// Three global handler types for TouchView events. Each receives the sending TouchView and either
/// completed, state-changed or status-changed event arguments.
/// </summary>
public delegate void TouchViewCompletedHandler(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args);

public delegate void TouchViewStateChangedHandler(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchStateChangedEventArgs args);

public delegate void TouchViewStatusChangedHandler(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchStatusChangedEventArgs args);
