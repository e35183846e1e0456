/*
 * Builds each room. It gets a layout from FurniSpawner, takes an object from a pool of 20 and
 * initialises it with 8 units between grid coordinates. It then tells GameManager that generation
 * is over.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    public static LevelGenerator LG;

    EZObjectPools.EZObjectPool room_pool;

    GeneratedRoom newGenRoom;
    [SerializeField] GameObject room_prefab;

    [SerializeField] FurniSpawner spawner;

    Vector3 placement_position = Vector3.zero;
    /// <summary>
    /// The world distance between neighbouring grid coordinates.
    /// </summary>
    float size_offset = 8f;

    void Awake()
    {
        LG = this;
        room_pool = EZObjectPools.EZObjectPool.CreateObjectPool(room_prefab, "rooms", 20, true, true, false);
    }

    public void GenerateRoom()
    {
        var spawned_room = spawner.GenerateRoom();


        room_pool.TryGetNextObject(Vector3.zero,Quaternion.identity,out GameObject r);

        newGenRoom = r.GetComponent<GeneratedRoom>();

        newGenRoom.InicializarRoom(spawned_room, placement_position, size_offset);

        GameManager.GM.GenerationOver();
    }
}
