/// <summary>
/// Each value's int is an index into ViewManager's view-name table; Howto maps to "HowtoView".
/// </summary>
public enum ViewIndex
{
	TopView,
	StageSelectView,
    LevelSelectView,
	Howto,
	ReviewView,
	PopupView,
}
