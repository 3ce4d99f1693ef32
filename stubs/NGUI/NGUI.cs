// Stand-in for the NGUI user-interface kit: the widgets the scripts read and set. Nothing is drawn;
// the host delivers NGUI's OnPress/OnClick/OnDrag/OnSubmit messages.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

/// <summary>Flips on OnClick, which NGUI sends after OnPress.</summary>
public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
	void OnClick() { isChecked = !isChecked; }
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);
	public OnSelectionChange onSelectionChange;
	string current;

	/// <summary>Setting the selection tells the listeners.</summary>
	public string selection {
		get { return current; }
		set {
			current = value;
			if (onSelectionChange != null)
				onSelectionChange(value);
		}
	}
}

/// <summary>Stacks its active children one row apart.</summary>
public class UITable : MonoBehaviour
{
	public float rowHeight = 1f;

	public void Reposition()
	{
		int row = 0;
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf)
				transform.GetChild(i).localPosition = new Vector3(0, -rowHeight * row++, 0);
	}
}

public class UICamera : MonoBehaviour { }
