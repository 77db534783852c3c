using UnityEngine;

public class Init : MonoBehaviour
	{
		private void Awake()
		{
			GameObject gameObject = Lib.loadGameObj(Lib.loadResource("prefabs/Game"));
			gameObject.name = "Game";
			gameObject.transform.position = Vector3.zero;
			gameObject.SetActive(true);
			LoadResources.init();
		}

		private void Start()
		{
		}

		private void Update()
		{
		}
	}
