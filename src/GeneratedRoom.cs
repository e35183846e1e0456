/*
 * Builds one room object from a FurniRoom. It covers the closed doorways, moves to the room's grid
 * position and spawns its furniture.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratedRoom : MonoBehaviour
{
    [SerializeField] GameObject[] tapa_puertas;

    static Vector3 placemente_offset = new Vector3(-2.5f,2.5f,0);

    public void InicializarRoom(FurniRoom spawned_room,Vector3 placement,float size_offset)
    {
        CrearParedes(spawned_room.Doors);
        SetPosition(placement, spawned_room.Coordinate, size_offset);
        PosicionarFurnis(spawned_room.Items);
    }
    /// <summary>
    /// Cover i matches door index i, and it is shown only when that door is closed.
    /// </summary>
    public void CrearParedes(bool[] doors)//creacion de las puertas
    {
        for (int i = 0; i < 4; i++)
        {
            tapa_puertas[i].SetActive(!doors[i]);
        }
    }

    public void SetPosition(Vector3 refPos, int[] coord, float room_size)//seteo de lugar de spawn
    {
        // With coordinate (1,-1) and spacing 8, the room sits at refPos + (8,-8,0).
        transform.position = refPos + new Vector3(coord[0] * room_size, coord[1] * room_size, 0);

        Camera_Control.CC.AddPosition(transform.position);
    }

    public void PosicionarFurnis(List<ArrangementMap> furnis)//posiciona los furnis
    {
        Vector2 f_position = new Vector2();
        foreach(var f in furnis)//envia el furni a la posicion de instanciacion
        {
            // The index stored during layout selects the prefab.
            GameObject f_creable = ListaFurnituresPrefs.Lista.DevolverTipoACrear(f.furniture.indiceEnLaLista);

            var f_instance = Instantiate(f_creable);

            GeneratedFurni generated_furni = f_instance.AddComponent<GeneratedFurni>();
            generated_furni.furni = f.furniture;
            generated_furni.Rotar(f.furniture.rotation);
            // The grid row becomes -y and the column becomes x. The offset (-2.5, 2.5) centres the
            // 6x6 grid, so column 0 lands at x -2.5 and column 5 at x 2.5.
            f_position.x = f.position[1];
            f_position.y = -f.position[0];
            f_instance.transform.position = transform.position + (Vector3)f_position + placemente_offset;
            FurniManager.FM.AgregarFurni(generated_furni, this);



        }
    }


}
