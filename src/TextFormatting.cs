public static class TextFormatting
{
	// game texts: '#' is a new line, {...} is highlighted
	public static string FormatGameText(string text)
	{
		// '#' must be replaced first, because the colour tag inserted for '{' contains '#' and
		// would otherwise be split by a new line.
		return text.Replace("#", "\n").Replace("{", "<color=#ff6400ff>").Replace("}", "</color>");
	}
}
