using System.Collections.Generic;
using UnityEngine;

public class ListaFurnituresPrefs : MonoBehaviour
{

    public static ListaFurnituresPrefs Lista;

    [SerializeField]List<GameObject> furnis_prefabs; 

    private void Awake()
    {
        Lista = this;
    }

    
    /// <summary>
    /// Index must match the order in FurniSpawner.GenerateFurnitures.
    /// </summary>
    public GameObject DevolverTipoACrear(int indice) // en teoria devuelve el prefab del furni a generar
    {
        return furnis_prefabs[indice];
    }


}
