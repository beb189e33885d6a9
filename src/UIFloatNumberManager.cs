/*
 * Builds a pool of "FloatText" instances in Start and hands one out per ShowDamage call. Each is
 * parented under this object at local origin before its float animation starts. UIFloatNumber
 * returns it through Despawn when that animation completes.
 */
using UnityEngine;

public class UIFloatNumberManager : MonoBehaviour {


    public const int POOL_ITEM_COUNT = 5;
    Phoenix.GameObjectCache _pool;
    // Use this for initialization
    void Start()
    {
        // Start must run before ShowDamage or Despawn, since the pool only exists from here on.
        this._pool = new Phoenix.GameObjectCache("FloatNumberPool", true);
        for (var i = 0; i < POOL_ITEM_COUNT; ++i)
        {
            GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("FloatText"));
            this._pool.Add(go);
        }  
    }

    public void ShowDamage(Vector3 startPos, string content)
    {
        var go = this._pool.Fetch();
        go.transform.SetParent(gameObject.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        UIFloatNumber fn = go.GetComponent<UIFloatNumber>();
        // Delay is always zero here, so the move starts at once.
        fn.Show(startPos, 0f, content);
    }
    public void Init()
    {
        
    }
    public void Update()
    {
    
    }
    public void Despawn(GameObject go)
    {
        this._pool.Add(go);
    }
}
