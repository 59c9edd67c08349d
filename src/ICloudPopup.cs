/// <summary>
/// Popup with no behaviour beyond the base, registered under PopupType.ICloud.
/// </summary>
public class ICloudPopup : Popup {
    public override PopupType Type { get { return PopupType.ICloud; } }
}
