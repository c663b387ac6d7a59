/// <summary>
/// The four play modes picked on the modes panel.
/// </summary>
public enum Mode_Type {
	classic,
	madness,
	shoot,
	escape
}
