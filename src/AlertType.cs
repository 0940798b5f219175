/// <summary>
/// Kinds of alert, which Run parses from their member names.
/// </summary>
public enum AlertType {
	None,
	Quit,
	Rate,
	Share
}
