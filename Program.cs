// El inicio: hace la parte de Unity. Arma la escena (lo que guardaba el archivo de escena), corre los frames,
// pasa las teclas a Input y dibuja como texto lo que ve la camara.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Iniciar();
        float horizontal = 0, vertical = 0, resto = 0;
        bool espacio = false;
        for (int frame = 0; ; frame++)
        {
            Input.SetKey(KeyCode.Return, false); // Enter dura un frame
            while (Console.KeyAvailable)
            {
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.Escape: return;
                    case ConsoleKey.LeftArrow: case ConsoleKey.A: (horizontal, vertical, resto) = (-1, 0, .125f); break;
                    case ConsoleKey.RightArrow: case ConsoleKey.D: (horizontal, vertical, resto) = (1, 0, .125f); break;
                    case ConsoleKey.UpArrow: case ConsoleKey.W: (horizontal, vertical, resto) = (0, 1, .125f); break;
                    case ConsoleKey.DownArrow: case ConsoleKey.S: (horizontal, vertical, resto) = (0, -1, .125f); break;
                    case ConsoleKey.Spacebar: Input.SetKey(KeyCode.Space, espacio = !espacio); break;
                    case ConsoleKey.Enter: Input.SetKey(KeyCode.Return, true); break;
                    case ConsoleKey.C: Inspeccionar(Object.FindObjectsOfType<UiCorrectScreenScript>()[0]); break;
                    case ConsoleKey.F: Inspeccionar(Object.FindObjectsOfType<UiFailScreenScript>()[0]); break;
                }
            }
            if ((resto -= .02f) < 0) horizontal = vertical = 0; // una pulsacion mueve cerca de una baldosa
            Input.SetAxis("Horizontal", horizontal);
            Input.SetAxis("Vertical", vertical);
            PlayerLoop.Frame(.02f);
            if (frame % 10 == 0) Console.Write("\x1b[H\x1b[J" + Vista());
            Thread.Sleep(20);
        }
    }

    public static void Iniciar()
    {
        PlayerLoop.Boot(Escena);
    }

    // El inspector del editor: abre el del objeto y hace clic en TestFlow.
    public static void Inspeccionar(MonoBehaviour objetivo)
    {
        GUILayout.click = "TestFlow";
        Editor.CreateEditor(objetivo).OnInspectorGUI();
        GUILayout.click = null;
    }

    static void Escena()
    {
        var camara = new GameObject("Main Camera");
        camara.transform.position = new Vector3(0, 0, -10);
        camara.AddComponent<Camera>().aspect = 2;
        camara.AddComponent<Camera_Control>();

        var prefabs = new GameObject("Prefabs"); // inactivo: los prefabs quedan fuera del juego
        prefabs.SetActive(false);
        var room = Hijo(prefabs, "Room", Vector3.zero);
        var tapas = new[] { new Vector3(0, 3.5f, 0), new Vector3(3.5f, 0, 0), new Vector3(0, -3.5f, 0), new Vector3(-3.5f, 0, 0) }
            .Select(lugar => Hijo(room, "Puerta", lugar, true)).ToArray(); // 0 arriba, 1 derecha, 2 abajo, 3 izquierda
        Asignar(room.AddComponent<GeneratedRoom>(), "tapa_puertas", tapas);
        var muebles = new[] { "Sillon 1 plaza", "TV con mueble", "Maceta con planta", "Gato", "Perro", "Emu", "Bicicleta" }
            .Select(nombre =>
            {
                var mueble = Hijo(prefabs, nombre, Vector3.zero, true);
                mueble.tag = "FurniBloque";
                mueble.AddComponent<Collider2D>();
                return mueble;
            }).ToList();

        var spawner = new GameObject("FurniSpawner").AddComponent<FurniSpawner>();
        Asignar(new GameObject("LevelGenerator").AddComponent<LevelGenerator>(), "room_prefab", room, "spawner", spawner);
        Asignar(new GameObject("ListaFurnituresPrefs").AddComponent<ListaFurnituresPrefs>(), "furnis_prefabs", muebles);
        new GameObject("FurniManager").AddComponent<FurniManager>();
        var manager = new GameObject("GameManager").AddComponent<GameManager>();

        var player = new GameObject("Player");
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        var atrapar = Hijo(player, "catch_trigger", Vector3.zero);
        var alcance = atrapar.AddComponent<Collider2D>();
        alcance.size = new Vector2(2, 2); // llega a las baldosas vecinas
        alcance.isTrigger = true;
        atrapar.SetActive(false);
        Asignar(player.AddComponent<Player_Control>(), "tri", Hijo(player, "tri", Vector3.zero), "catch_trigger", atrapar);
        player.SetActive(false);

        var correcto = Pantalla("CORRECTO");
        var ui_correct = correcto.AddComponent<UiCorrectScreenScript>();
        Asignar(ui_correct, "canvasGroup", correcto.GetComponent<CanvasGroup>(), "panel", Hijo(correcto, "panel", Vector3.zero).transform,
            "movementDistance", 1f, "fadeDuration", .5f, "stayDuration", 1f);
        var fallo = Pantalla("FALLASTE");
        var ui_fail = fallo.AddComponent<UiFailScreenScript>();
        Asignar(ui_fail, "canvasGroup", fallo.GetComponent<CanvasGroup>(), "textBox", Hijo(fallo, "textBox", Vector3.zero).transform,
            "pictureBoxes", new[] { -2, 2 }.Select(x => Hijo(fallo, "picture", new Vector3(x, -1, 0)).transform).ToList(),
            "movementDistance", 1f, "fadeDuration", .5f, "stayDuration", 1f);

        Asignar(manager, "player", player, "ui_correct", ui_correct, "ui_fail", ui_fail);
    }

    static GameObject Hijo(GameObject padre, string nombre, Vector3 lugar, bool sprite = false)
    {
        var hijo = new GameObject(nombre);
        hijo.transform.SetParent(padre.transform);
        hijo.transform.localPosition = lugar;
        if (sprite) hijo.AddComponent<SpriteRenderer>(); // el arte: un lugar en blanco
        return hijo;
    }

    static GameObject Pantalla(string nombre)
    {
        var pantalla = new GameObject(nombre);
        pantalla.AddComponent<CanvasGroup>().alpha = 0;
        return pantalla;
    }

    // Como la carga de la escena: los campos [SerializeField], por nombre y valor.
    static void Asignar(object componente, params object[] campos)
    {
        for (int i = 0; i < campos.Length; i += 2)
            componente.GetType().GetField((string)campos[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(componente, campos[i + 1]);
    }

    // Cada objeto activo con SpriteRenderer es una letra: @ el player, # una puerta cerrada, la inicial de cada mueble.
    public static string Vista()
    {
        const int filas = 16, columnas = 32;
        var camara = Camera_Control.CC.GetComponent<Camera>();
        float alto = camara.orthographicSize * 2, ancho = alto * camara.aspect;
        var celdas = Enumerable.Repeat(' ', filas * columnas).ToArray();
        foreach (var sprite in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 lugar = sprite.transform.position - camara.transform.position;
            int columna = (int)MathF.Floor((lugar.x / ancho + .5f) * columnas), fila = (int)MathF.Floor((.5f - lugar.y / alto) * filas);
            if (columna >= 0 && columna < columnas && fila >= 0 && fila < filas)
                celdas[fila * columnas + columna] = sprite.gameObject.name switch { "Player" => '@', "Puerta" => '#', var nombre => nombre[0] };
        }
        var vista = new StringBuilder();
        for (int fila = 0; fila < filas; fila++) vista.AppendLine(string.Join(" ", celdas.Skip(fila * columnas).Take(columnas)));
        foreach (var grupo in Object.FindObjectsOfType<CanvasGroup>().Where(grupo => grupo.alpha > .5f)) vista.AppendLine(grupo.gameObject.name);
        foreach (var linea in Debug.console.TakeLast(3)) vista.AppendLine(linea);
        return vista.ToString();
    }
}
