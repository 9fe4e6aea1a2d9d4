using UnityEngine;

/// <summary>
/// Translates its label: the text the label holds, from the scene or set by code, is a
/// localization key and is replaced by its text in the current language. A text that is no key
/// stays as it is, so translating twice does no harm.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class LocalizedLabel : MonoBehaviour
{
	void Start()
	{
		Init();
	}

	public void Init()
	{
		UILabel label = GetComponent<UILabel>();
		label.text = galrerel.Language.Get(label.text);
	}
}
