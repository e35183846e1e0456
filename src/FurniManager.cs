using System.Collections.Generic;
using UnityEngine;

public class FurniManager : MonoBehaviour
{
    public static FurniManager FM;

    GeneratedRoom room; // el room recien generado, los anteriores quedan como se resolvieron
    List<GeneratedFurni> furnis = new List<GeneratedFurni>();
    List<(int tipo, Vector2 baldosa)> orden = new List<(int, Vector2)>(); // lo que se mostro antes del scrumbling

    GeneratedFurni agarrado;
    Transform player;
    Vector3 agarre_offset;

    void Awake()
    {
        FM = this;
    }

    void Start()
    {
        GameManager.GM.scrumbler_delegate += Desordenar;
        GameManager.GM.scrumb_end += Reubicar;
    }

    void Update()
    {
        if (agarrado != null)
        {
            agarrado.transform.position = player.position + agarre_offset; // sigue al player
        }
    }

    public void AgregarFurni(GeneratedFurni furni, GeneratedRoom furni_room)
    {
        if (furni_room != room)
        {
            room = furni_room;
            furnis.Clear();
        }
        furnis.Add(furni);
    }

    void Desordenar()//guarda el orden y saca los furnis mientras dura el scrumbling
    {
        orden.Clear();
        foreach (var f in furnis)
        {
            orden.Add((f.furni.indiceEnLaLista, Baldosa(f.transform.position)));
            f.gameObject.SetActive(false);
        }
    }

    void Reubicar()//cada furni vuelve en una baldosa libre al azar
    {
        List<Vector2> libres = new List<Vector2>();
        for (int fila = 0; fila < 6; fila++)
        {
            for (int columna = 0; columna < 6; columna++)
            {
                libres.Add(new Vector2(columna, fila));
            }
        }

        foreach (var f in furnis)
        {
            int i = Random.Range(0, libres.Count);
            f.transform.position = Centro(libres[i]);
            libres.RemoveAt(i);
            f.gameObject.SetActive(true);
        }
    }

    public void Agarrar(GeneratedFurni furni, Transform jugador)//de a uno por vez
    {
        if (agarrado != null || !furnis.Contains(furni)) return;
        agarrado = furni;
        player = jugador;
        agarre_offset = furni.transform.position - jugador.position;
    }

    public void PlayerDejoDeAgarrar()//lo deja en la baldosa mas cercana
    {
        if (agarrado == null) return;
        agarrado.transform.position = Centro(Baldosa(agarrado.transform.position));
        agarrado = null;
    }

    public bool CompararResultados()
    {
        foreach (var o in orden)
        {
            if (!furnis.Exists(f => f.furni.indiceEnLaLista == o.tipo && Baldosa(f.transform.position) == o.baldosa))
            {
                return false;
            }
        }
        return true;
    }

    Vector2 Baldosa(Vector3 posicion)//columna y fila de la baldosa mas cercana del room
    {
        Vector3 local = posicion - room.transform.position;
        return new Vector2(Mathf.Clamp(Mathf.RoundToInt(local.x + 2.5f), 0, 5), Mathf.Clamp(Mathf.RoundToInt(2.5f - local.y), 0, 5));
    }

    Vector3 Centro(Vector2 baldosa)
    {
        return room.transform.position + new Vector3(baldosa.x - 2.5f, 2.5f - baldosa.y, 0);
    }
}
