/*
 * Creates the "Game" prefab at the origin in Awake and then calls LoadResources.init. Because this
 * runs in Awake, both happen before any Start in the scene.
 */
using UnityEngine;

public class Init : MonoBehaviour
	{
		private void Awake()
		{
			GameObject game = Lib.loadGameObj(Lib.loadResource("prefabs/Game"));
			game.name = "Game";
			game.transform.position = Vector3.zero;
			game.SetActive(true);
			LoadResources.init();
		}

		private void Start()
		{
		}

		private void Update()
		{
		}
	}
