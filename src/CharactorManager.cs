/*
 * Hides the character's costume by deactivating direct children whose names contain a clothing
 * keyword, and by deactivating every child under root2/koshi/sebone except neck.
 */
using UnityEngine;

/// <summary>
/// キャラクター：管理
/// </summary>
public class CharactorManager : SingletonMonoBehaviour<CharactorManager> {

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// すべての衣装を消す
	/// </summary>
	void AllPartsClear()
	{
		// キャラクターの子をループする（シリアライズされた階層構造含む)
		foreach (Transform child in transform)
		{
			// Each keyword can appear anywhere in the name and must match case, so "hair_01"
			// matches.
			if ((child.name.IndexOf("hair") >= 0) 
			  || (child.name.IndexOf("dress") >= 0) 
			  || (child.name.IndexOf("tops") >= 0)
			  || (child.name.IndexOf("bottoms") >= 0)
			  || (child.name.IndexOf("shoes") >= 0)) 
			{
				
				child.gameObject.SetActive(false);
				
			}else if (child.name.Equals("root2")){
				 // Find returns null when this path is absent, so the loop would throw.
				 foreach (Transform child2 in child.Find("koshi/sebone")){
					 
					// Only neck, with its subtree, stays active.
					if (!child2.name.Equals("neck")){
						child2.gameObject.SetActive(false);
					}
				  }

			}

		}
		
	}
}
