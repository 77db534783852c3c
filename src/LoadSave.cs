/*
 * Startup loader that chooses when and where to leave the current scene. Awake marks loading
 * finished when offline; otherwise it subscribes to game-service connect and disconnect events and
 * asks to connect. Update then waits. After a connect it requests save data at 5 seconds and moves
 * on once Data has reported loaded for 10 seconds. After a disconnect it moves on at 2 seconds,
 * and with neither event at 15 seconds. loadGame runs once and picks level0 or main from stored
 * flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSave : MonoBehaviour
{
	private float timeCount;
	private bool isConnect;
	private bool isDisconnect;
	private bool isLoad;
	private float timeCount2;

	private void Awake()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Data.getInstance().isFinish = true;
		}
		else
		{
			UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
			UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
			UM_GameServiceManager.Instance.Connect();
			// A stored LoadGame of 1, written after a completed connected load, skips the wait on
			// later launches.
			if (Rms.loadRMSInt("LoadGame") == 1)
			{
				Data.getInstance().isFinish = true;
			}
		}
		Debug.Log("3");
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
	}

	private void OnPlayerConnected()
	{
		Debug.Log("4");
		isConnect = true;
	}

	private void loadGame()
	{
		if (isLoad)
		{
			return;
		}
		isLoad = true;
		// Only a stored 1 counts as done; any other value routes to level0.
		Main.isStartDemo = Rms.loadRMSInt("demo") != 1;
		Main.isTutorial = Rms.loadRMSInt("tutorial") != 1;
		if (Main.isStartDemo || Main.isTutorial)
		{
			SceneManager.LoadScene("level0");
		}
		else
		{
			SceneManager.LoadScene("main");
		}
	}

	private void OnPlayerDisconnected()
	{
		Debug.Log("44");
		isDisconnect = true;
		loadGame();
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
	}

	private void Update()
	{
		if (isLoad)
		{
			return;
		}
		if (Data.getInstance().isFinish)
		{
			loadGame();
			return;
		}
		if (isConnect)
		{
			timeCount += Time.deltaTime;
			if (timeCount > 5f)
			{
				Debug.Log("load data ");
				// Pushing the timer to -10000 stops it from crossing the threshold again, so the
				// request fires once.
				timeCount = -10000f;
				Data.getInstance().loadSaveData();
			}
			if (Data.getInstance().isLoad)
			{
				timeCount2 += Time.deltaTime;
				if (timeCount2 > 10f)
				{
					Debug.Log("6");
					timeCount2 = -10000f;
					Rms.saveRMSInt("LoadGame", 1);
					loadGame();
				}
			}
		}
		else if (isDisconnect)
		{
			timeCount += Time.deltaTime;
			if (timeCount > 2f)
			{
				Debug.Log("ko connect duoc");
				timeCount = -10000f;
				loadGame();
			}
		}
		else
		{
			timeCount2 += Time.deltaTime;
			if (timeCount2 > 15f)
			{
				Debug.Log("6");
				timeCount2 = -10000f;
				loadGame();
			}
		}
	}
}
