using System.Collections.Generic;
using UnityEngine;

public class Camera_Control : MonoBehaviour
{
    public static Camera_Control CC;

    List<Vector3> posiciones = new List<Vector3>(); // el centro de cada room colocado
    Camera cam;
    float room_size = 8f;

    void Awake()
    {
        CC = this;
        cam = GetComponent<Camera>();
    }

    public void AddPosition(Vector3 posicion)
    {
        posiciones.Add(posicion);
    }

    public void CameraUpdate()//centra la camara en todos los rooms y abre hasta que entren todos
    {
        Vector3 min = posiciones[0];
        Vector3 max = posiciones[0];
        foreach (var p in posiciones)
        {
            min = Vector3.Min(min, p);
            max = Vector3.Max(max, p);
        }

        transform.position = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, transform.position.z);
        cam.orthographicSize = Mathf.Max(max.y - min.y + room_size, (max.x - min.x + room_size) / cam.aspect) / 2;
    }
}
