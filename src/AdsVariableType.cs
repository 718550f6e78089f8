/// <summary>
/// Three values; Both's value 3 equals Read | Write combined bitwise.
/// </summary>
public enum AdsVariableType {
	Read=1,
	Write=2,
	Both=3
}
