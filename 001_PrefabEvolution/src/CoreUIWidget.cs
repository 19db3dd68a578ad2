using UnityEngine;

/// <summary>
/// A CoreUIObject that follows the display type of its kind: control widgets follow
/// controlDisplayType, information widgets informationDisplayType. Its showType tells in which
/// display types it stays visible; hidden is the widget's own wish and is kept apart from that.
/// </summary>
public class CoreUIWidget : CoreUIObject {

	public static CoreUIWidgetDisplayType controlDisplayType = CoreUIWidgetDisplayType.Full;
	public static CoreUIWidgetDisplayType informationDisplayType = CoreUIWidgetDisplayType.Full;

	public CoreUIWidgetType widgetType = CoreUIWidgetType.Control;
	public CoreUIWidgetShowType showType = CoreUIWidgetShowType.Always;

	private bool hiddenByUserSet;
	private bool hiddenByUser;

	/// <summary>
	/// True when the display type of this widget's kind lets it show. Widgets of unknown kind
	/// always show.
	/// </summary>
	public bool shownByDisplayType {
		get {
			CoreUIWidgetDisplayType displayType;
			switch (widgetType) {
				case CoreUIWidgetType.Control:
					displayType = controlDisplayType;
					break;
				case CoreUIWidgetType.Information:
					displayType = informationDisplayType;
					break;
				default:
					return true;
			}
			switch (displayType) {
				case CoreUIWidgetDisplayType.Full:
					return true;
				case CoreUIWidgetDisplayType.Medium:
					return showType != CoreUIWidgetShowType.OnlyFull;
				case CoreUIWidgetDisplayType.Minimal:
					return showType == CoreUIWidgetShowType.Always;
				default:
					return false;
			}
		}
	}

	public override bool hidden {
		get {
			return hiddenByUserSet ? hiddenByUser : base.hidden;
		}
		set {
			hiddenByUserSet = true;
			hiddenByUser = value;
			base.hidden = value || !shownByDisplayType;
		}
	}

	protected override void Update () {
		if (!hiddenByUserSet) {
			hiddenByUser = base.hidden;
			hiddenByUserSet = true;
		}
		base.hidden = hiddenByUser || !shownByDisplayType;
		base.Update();
	}
}
