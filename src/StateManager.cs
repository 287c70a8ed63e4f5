using System.Collections.Generic;

/// <summary>
/// Linear step machine over a list of enum states. nextState and backState move one step (held at
/// both ends) and return the new state as int.
/// </summary>
public class StateManager
{
	public bool isInit = false;

	List<int>	listState = new List<int>();
	int			nIdx = 0;

	public void Init<T>(List<T> list) where T : System.Enum
	{
		listState.Clear();
		for (int i = 0; i < list.Count; i++)
			listState.Add(System.Convert.ToInt32(list[i]));
		nIdx = 0;
		isInit = true;
	}

	public int nowState { get { return listState[nIdx]; } }

	public int nextState {
		get {
			if (nIdx < listState.Count - 1)
				nIdx++;
			return listState[nIdx];
		}
	}

	public int backState {
		get {
			if (nIdx > 0)
				nIdx--;
			return listState[nIdx];
		}
	}
}
