/*
 * Keeps a single GameData holder alive across scene loads. Instance finds an existing object in
 * the scene if none is set yet and marks it persistent. Awake keeps the first instance and
 * destroys later copies. Every Awake, kept or destroyed, passes its Data on as the default save.
 */
using UnityEngine;

public class DataHandler : MonoBehaviour
{
    private static DataHandler _instance;

    public static DataHandler Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<DataHandler>();
                if (_instance!=null)
                {
                    if (_instance.gameObject != null)
                    {
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }
                
            }
            return _instance;
            
        }
    }
    public GameData Data;

    void Awake()
    {
        Debug.Log("Awake called !" + name);
        if (_instance == null)
        {
            _instance = this;
            // DontDestroyOnLoad so our Singleton persists across scenes.
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            // Destroy if we already have an Instance.
            Destroy(gameObject);
        }
        // SaveDefualtData writes only when no save file exists, so inspector-set Data seeds the
        // first save and later runs keep the stored file.
        SaveLoadManager.SaveDefualtData(Data);

    }
}
