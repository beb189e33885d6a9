using UnityEngine;

public class TSingletonn<T> where T : Component
{
    /// <summary>The scene's T, or a new GameObject with one when the scene has none.</summary>
    public static T Instance
    {
        get
        {
            T instance = Object.FindObjectOfType<T>();
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
