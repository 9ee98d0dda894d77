// The scene layouts' building blocks: objects, UI elements, buttons whose onClick calls a handler
// as a scene's persistent call would, and blank placeholders for the references a layout leaves empty.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Layout
{
	public static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Go<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Go(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// A UI object: a RectTransform with the component T.
	/// </summary>
	public static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		GameObject go = Go(name, parent, active);
		go.AddComponent<RectTransform>();
		return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Ui<Text>(name, parent);
		label.text = text;
		return label;
	}

	public static Button Btn(string name, GameObject parent, UnityAction handler, bool active = true)
	{
		Button button = Ui<Button>(name, parent, active);
		On(button, handler);
		return button;
	}

	public static Button Btn<T>(string name, GameObject parent, UnityAction<T> handler, T argument)
	{
		Button button = Ui<Button>(name, parent);
		button.onClick.AddPersistentListener((Object)handler.Target, handler.Method.Name, argument);
		return button;
	}

	/// <summary>
	/// Adds the handler to the button's onClick: a persistent call on its component, or a listener
	/// when the handler is static.
	/// </summary>
	public static void On(Button button, UnityAction handler)
	{
		if (handler.Target is Object target)
			button.onClick.AddPersistentListener(target, handler.Method.Name);
		else
			button.onClick.AddListener(handler);
	}

	/// <summary>
	/// Gives each reference field of an engine type that the layout left empty a blank placeholder,
	/// and each empty array, list, string or serializable field its empty value, as a scene would.
	/// References to the project's own scripts stay as the layout set them.
	/// </summary>
	public static void Fill(GameObject root, bool asset = false)
	{
		foreach (Component c in root.GetComponentsInChildren<Component>(true))
		{
			if (!(c is MonoBehaviour) || c.GetType().Assembly != typeof(Game).Assembly)
				continue;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null || f.IsInitOnly)
					continue;
				object blank = Blank(f.FieldType, c.name + "." + f.Name);
				f.SetValue(c, blank);
				if (asset && blank is Component placeholder)
					Engine.MakeAsset(placeholder.transform.root.gameObject);
				else if (asset && blank is GameObject go)
					Engine.MakeAsset(go.transform.root.gameObject);
			}
		}
	}

	static object Blank(Type type, string name)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
			return Activator.CreateInstance(type);
		if (type == typeof(GameObject))
			return Go(name, Go(name + " holder"));
		if (type == typeof(Transform))
			return Go(name, Go(name + " holder")).transform;
		if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && !type.IsAbstract)
			return Go(name, Go(name + " holder")).AddComponent(type);
		if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			return Activator.CreateInstance(type);
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Game).Assembly)
			return Activator.CreateInstance(type);
		return null;
	}
}
