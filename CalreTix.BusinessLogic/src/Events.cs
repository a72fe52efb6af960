/// <summary>
/// Carries a closed popup's result back to the screen that opened it.
/// </summary>
public class PopupClear
{
    /// <summary>
    /// The value our popups pass back to us.  Given this class doesn't know what the
    /// return type of the <see cref="IPopups{T}"/> is, we send it back as an <see cref="object"/>.
    /// </summary>
    public object ReturnData { get; set; }
}

/// <summary>
/// Carries a popup's new dimensions; both values default to zero when left unset.
/// </summary>
public class PopupResize
{
    public double PopupHeight { get; set; }
    public double PopupWidth { get; set; }
}
