using UnityEngine;

/// <summary>
/// Base of the game's controllers (DataBaseManager, GameUIController, StackManager, ...). Instance
/// answers the live T of the scene. When there is none, it is made from the prefab named after T in
/// Resources, or, without such a prefab, on a new GameObject named after T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(typeof(T).Name);
                    GameObject holder = prefab != null ? Instantiate(prefab) : new GameObject();
                    holder.name = typeof(T).Name;
                    instance = holder.GetComponent<T>();
                    if (instance == null)
                    {
                        instance = holder.AddComponent<T>();
                    }
                }
            }
            return instance;
        }
    }
}
