using UnityEngine;

/// <summary>
/// 无尽模式怪物生成数据
/// </summary>
public class AttackEndlessChapter : MonoBehaviour {
	[System.Serializable]
	public class wave
	{
		[System.Serializable]
		public class Enemy
		{
			public GameObject normalEnemyObj;
			public int num;
		}
		public Enemy[] enemys;
		public int nextTime;
	}
	public wave[] waves;
}
/// <summary>
/// 无尽模式生成怪物管理器
/// </summary>
public class AttackEndlessMgr : MonoBehaviour {

	[System.Serializable]
	public class Scene
	{
		public Transform startPointTF;
		public Transform spawnPointParentTF;
	}
	public Scene[] scenes;
	/// <summary>
	/// 当前场景生成怪物位置
	/// </summary>
	private SpawnPoint[] spawnPoints;
	/// <summary>
	/// 当前场景编号
	/// </summary>
	private int curSceneI;
	/// <summary>
	/// 当前场景根节点
	/// </summary>
	private Transform curSceneTF;
	/// <summary>
	/// 无尽模式怪物生成数据
	/// </summary>
	public AttackEndlessChapter[] attackEndlessChapters;
	/// <summary>
	/// 当前等待空闲时间
	/// </summary>
	private float curWaitTime;
	/// <summary>
	/// 当前章节编号
	/// </summary>
	private int curChapterI;
	/// <summary>
	/// 当前波数编号
	/// </summary>
	private int curWaveI;
	/// <summary>
	/// 当前章节是否结束
	/// </summary>
	private bool isChapterOver;
	// Use this for initialization
	void Start () {

		// Scene choice is fixed for the run; spawnPoints must hold at least one SpawnPoint or
		// SetFindSpawnPoint fails.
		curSceneI = Random.Range(0, scenes.Length); //随机选择场景
		spawnPoints = new SpawnPoint[scenes[curSceneI].spawnPointParentTF.childCount];
		for(int i = 0; i < spawnPoints.Length; ++i)
		{
			spawnPoints[i] = scenes[curSceneI].spawnPointParentTF.GetChild(i).GetComponent<SpawnPoint>();
		}
		Instantiate(Data.self.players[Data.self.curPlayerI].gameObject, scenes[curSceneI].startPointTF.position, Quaternion.identity); //生成角色
		if (Data.self.savePetI >= 0)
			Instantiate (Data.self.pets [Data.self.savePetI].gameObject);
	}

	// Update is called once per frame
	void Update () {

		// No spawning after the chapter ends, on game over, during a body change, or while the
		// enemy count is at the cap.
		if (isChapterOver || Data.self.isGameOver || Player.self.curStateType == Player.StateEnum.ChangeBody || Data.self.curAttackModeEnemyNum >= ChapterMgr.self.maxEnemyNum) return;
		if(curWaitTime <= Tool.time) //如果可以生成怪物
		{
			Data.self.curWaveI = curWaveI; //已过的波数
			// Past the last wave the next chapter's waves follow; past the last chapter the index
			// stays on it and spawning stops for good.
			if(curWaveI >= attackEndlessChapters[curChapterI].waves.Length) //时候当前章节生成波数大于等于最大波数
			{
				
				curWaveI = 0;
				curChapterI++;
				if(curChapterI >= attackEndlessChapters.Length) // 如果游戏结束吧
				{
					curChapterI = attackEndlessChapters.Length - 1;
					isChapterOver = true;
				}
			}
			else //生成怪物
			{
				
				AttackEndlessChapter.wave curWave = attackEndlessChapters[curChapterI].waves[curWaveI];
				for(int i = 0; i < curWave.enemys.Length; ++i)
				{
					for(int j = 0; j < curWave.enemys[i].num; ++j)
					{
						SpawnPoint sp = SetFindSpawnPoint();
						// Each enemy of a wave gets its own random spawn point, so several can
						// share one point.
						NormalEnemy ne = Data.self.objectPool.SetSpawn(curWave.enemys[i].normalEnemyObj, sp.ThisTF.position, Quaternion.identity, null, true).GetComponent<NormalEnemy>();
						// A zero force means the point only places the enemy without pushing it.
						if(sp.ForceV3 != Vector3.zero)
						{
							ne.thisRigidbody.AddForce(sp.ForceV3, ForceMode.VelocityChange);
						}
					}
				}
				// Example: Tool.time 10 and nextTime 5 give the next wave at 15 unless all enemies
				// die first.
				curWaitTime = Tool.time + curWave.nextTime;
				curWaveI++;
				
			}
		}
		else
		{
			if(Data.self.curAttackModeEnemyNum <= 0) //如果怪物全部死亡
			{
				// Clearing every enemy skips the remaining wait and spawns the next wave on the
				// next frame.
				curWaitTime = Tool.time; //激活生成
			}
		}
	}
	/// <summary>
	/// 随机查找怪物生成位置
	/// </summary>
	/// <returns></returns>
	public SpawnPoint SetFindSpawnPoint()
	{
		return spawnPoints[Random.Range(0, spawnPoints.Length)];
	}
}
