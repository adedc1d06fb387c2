using UnityEngine;

public static class GameObjectExtension
{
	/// <summary>
	/// ゲームオブジェクトについているコンポーネントを返す
	/// 該当コンポーネントが親か自身か子の下にあれば返す
	/// </summary>
	public static T GetComponentInParentAndChildren<T>(this GameObject gameObject) where T : Component
	{
		// Unity's GetComponentInParent and GetComponentInChildren both check the object itself
		// first, so the final GetComponent is reached only when both find nothing.
		if (gameObject.GetComponentInParent<T> () != null)
			return gameObject.GetComponentInParent<T> ();

		if (gameObject.GetComponentInChildren<T> () != null)
			return gameObject.GetComponentInChildren<T> ();

		return gameObject.GetComponent<T> ();
	}

	/// <summary>
	/// ゲームオブジェクトについているコンポーネントを返す
	/// 親か自身か子の下を全て抽出
	/// </summary>
	public static System.Collections.Generic.List<T> GetComponentsInParentAndChildren<T>(this GameObject gameObject) where T : Component
	{
		// The children's and parents' calls also return the object's own components, so those are
		// left out of them and each component is listed once.
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(gameObject.GetComponents<T> ());
		list.AddRange (new System.Collections.Generic.List<T> (gameObject.GetComponentsInChildren<T> ()).FindAll (c => c.gameObject != gameObject));
		list.AddRange (new System.Collections.Generic.List<T> (gameObject.GetComponentsInParent<T> ()).FindAll (c => c.gameObject != gameObject));
		return list;
	}
}
