/*
 * Keeps open windows on a stack, each noting whether it hid the one beneath. Pop reopens the
 * window below only if it was hidden; CloseAndPop closes the top window and then pops it unless
 * Close has already changed the top.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowsController : SingletonMonoBehaviour<GUIWindowsController>
{
	private readonly Stack<KeyValuePair<BaseWindow, bool>> windows = new Stack<KeyValuePair<BaseWindow, bool>>();

	public void Push(BaseWindow window, bool hidePrevious)
	{
		if (hidePrevious && windows.Count > 0)
			windows.Peek().Key.Hide();
		windows.Push(new KeyValuePair<BaseWindow, bool>(window, hidePrevious));
	}

	public void Pop()
	{
		if (windows.Count == 0)
			return;
		bool hidPrevious = windows.Pop().Value;
		if (hidPrevious && windows.Count > 0)
			windows.Peek().Key.Open();
	}

	public void CloseAndPop()
	{
		if (windows.Count == 0)
			return;
		KeyValuePair<BaseWindow, bool> top = windows.Peek();
		top.Key.Close();
		if (windows.Count > 0 && windows.Peek().Key == top.Key)
			Pop();
	}
}
