/*
 * Spawns five copies of a fighter prefab loaded from Resources at random positions, parents them
 * under obj, and mirrors those that appear on the left.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

    public GameObject obj;
    private GameObject[] objArray = new GameObject[5];

	// Use this for initialization
	void Start () {
        for (int i = 0; i < objArray.Length; i++) {
            // The slot briefly holds the prefab itself and is overwritten by the instance two
            // steps later.
            objArray[i] = (GameObject)Resources.Load("Game/Animation/Fighter0/fighter");

            //初期ポジションの設定
            Vector2 pos = new Vector2(Random.Range(100, 700), Random.Range(100, 1180));

            // The integer Random.Range excludes its maximum, so x falls in 100–699 and y in
            // 100–1179, used as world coordinates.
            objArray[i] = Instantiate(objArray[i], pos, Quaternion.identity);
            objArray[i].transform.parent = obj.transform;
            // Assigning transform.parent keeps the world position, so this check compares the
            // spawn x against 335.
            if (objArray[i].transform.position.x < 335f) {
                objArray[i].transform.localScale = new Vector3(-CommonConstant.CommonConstant.SCALE_X, CommonConstant.CommonConstant.SCALE_Y, 1f);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
