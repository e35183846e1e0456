/*
 * Plays the game end to end from Program.Iniciar with a seeded Random, stepping 0.02-second frames
 * and feeding Input the way a player would. Empezar seeds, starts the scene, runs one frame and
 * records each piece's position, and then Jugar, Caminar and Tecla move time forward. Results are
 * read back through Object.FindObjectsOfType, the GameManager.GM, FurniManager.FM and
 * Camera_Control.CC singletons, Program.Vista and Debug.console. Timings build on each other: the
 * countdown is over by 3.5 seconds and a player exists by 7.5, so the later tests act only after
 * Jugar(7.5f).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Cada trabajo desde el inicio, con la escena de Program.cs, manejando Input y frames como un jugador.
public class JuegoTests
{
    /// <summary>
    /// The keys are the live pieces, so a test can later compare each one's current position with
    /// where it started.
    /// </summary>
    static Dictionary<GeneratedFurni, Vector3> Empezar(int semilla)
    {
        Random.InitState(semilla);
        Program.Iniciar();
        PlayerLoop.Frame(.02f);
        return Object.FindObjectsOfType<GeneratedFurni>().ToDictionary(m => m, m => m.transform.position);
    }

    static void Jugar(float segundos)
    {
        // Time is counted in float steps of .02f, and Jugar(.04f) gives exactly two frames, since
        // .02f plus .02f equals .04f.
        for (float t = 0; t < segundos; t += .02f) PlayerLoop.Frame(.02f);
    }

    /// <summary>
    /// Both axes go back to zero and two more frames run, so no input carries into the next step.
    /// </summary>
    static void Caminar(float horizontal, float vertical, float segundos)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
        Jugar(segundos);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Jugar(.04f);
    }

    /// <summary>
    /// The key stays as set until the next call, so a press is one call with true and a release
    /// another with false.
    /// </summary>
    static void Tecla(KeyCode tecla, bool abajo)
    {
        Input.SetKey(tecla, abajo);
        Jugar(.04f);
    }

    /// <summary>
    /// Single throws unless exactly one Player_Control exists, so reading this also checks that.
    /// </summary>
    static Vector3 Jugador => Object.FindObjectsOfType<Player_Control>().Single().transform.position;

    [Fact]
    public void LaPrimeraHabitacionEstaEnElOrigenConCadaMuebleEnSuBaldosa()
    {
        var muebles = Empezar(1).Keys;
        var room = Assert.Single(Object.FindObjectsOfType<GeneratedRoom>());
        Assert.Equal(Vector3.zero, room.transform.position);
        var spawner = Object.FindObjectsOfType<FurniSpawner>().Single();
        // The planned layout is read by reflection from the spawner's private items field.
        var items = (List<ArrangementMap>)typeof(FurniSpawner).GetField("items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawner);
        Assert.Equal(items.Count, muebles.Count);
        foreach (var item in items)
        {
            var mueble = Assert.Single(muebles, m => m.furni == item.furniture);
            // Tile (row, column) maps to x = column - 2.5 and y = 2.5 - row, so tile (0, 0) lands
            // at (-2.5, 2.5).
            Assert.Equal(new Vector3(item.position[1] - 2.5f, 2.5f - item.position[0], 0), mueble.transform.position);
            // Rows and columns 2 and 3 map to -0.5 and 0.5, which this check excludes.
            Assert.True(Math.Min(Math.Abs(mueble.transform.position.x), Math.Abs(mueble.transform.position.y)) > 1); // ni frente a una puerta
        }
        Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), s => s.gameObject.name == "Puerta"); // cuatro puertas abiertas
        Assert.Equal(new Vector3(0, 0, -10), Camera_Control.CC.transform.position);
        // The first letter of each piece's name has to appear in what Program.Vista returns.
        Assert.All(muebles, m => Assert.Contains(m.furni.name[0], Program.Vista()));
    }

    [Fact]
    public void SeMuestraLaCuentaYDespuesSeDesordena()
    {
        var antes = Empezar(2);
        // 3.5 seconds is enough for all four countdown entries but not yet for a player.
        Jugar(3.5f);
        Assert.Equal(new[] { "3", "2", "1", "0" }, Debug.console);
        Assert.Empty(Object.FindObjectsOfType<Player_Control>());
        Jugar(4);
        var muebles = Object.FindObjectsOfType<GeneratedFurni>();
        Assert.Equal(antes.Count, muebles.Length);
        // At least one piece has moved, and the next check makes sure no two pieces share a
        // position.
        Assert.Contains(muebles, m => m.transform.position != antes[m]);
        Assert.Equal(muebles.Length, muebles.Select(m => m.transform.position).Distinct().Count());
        Assert.Single(Object.FindObjectsOfType<Player_Control>());
    }

    [Fact]
    public void ElJugadorLlevaUnMuebleYLoDejaEnOtraBaldosa()
    {
        Empezar(3);
        Jugar(7.5f);
        var antes = Object.FindObjectsOfType<GeneratedFurni>().ToDictionary(m => m, m => m.transform.position);
        Vector3 destino = antes.Values.First();
        // Walk time is the distance less half a unit, divided by 8, so a piece at x = 2.5 gives
        // Caminar(1, 0, 0.25).
        Caminar(Math.Sign(destino.x), 0, (Math.Abs(destino.x) - .5f) / 8);
        Caminar(0, Math.Sign(destino.y), (Math.Abs(destino.y) - .5f) / 8);
        Tecla(KeyCode.Space, true);
        // Backing off runs along whichever axis the piece lies farther out on.
        bool horizontal = Math.Abs(destino.x) > Math.Abs(destino.y);
        Caminar(horizontal ? -Math.Sign(destino.x) : 0, horizontal ? 0 : -Math.Sign(destino.y), .14f);
        Tecla(KeyCode.Space, false);

        var llevado = Assert.Single(antes.Keys, m => m.transform.position != antes[m]);
        Vector3 dejado = llevado.transform.position;
        // The dropped piece sits on a tile centre, so x = 1.5 gives Round(1.0) + .5 = 1.5.
        Assert.Equal(new Vector3(MathF.Round(dejado.x - .5f) + .5f, MathF.Round(dejado.y - .5f) + .5f, 0), dejado);
        // Walking on with Space up must leave the piece where it was dropped.
        Caminar(horizontal ? -Math.Sign(destino.x) : 0, horizontal ? 0 : -Math.Sign(destino.y), .14f);
        Assert.Equal(dejado, llevado.transform.position);
    }

    [Fact]
    public void ConTodoEnSuLugarSeAbreLaSiguienteHabitacionYLaCamaraLasMuestra()
    {
        var antes = Empezar(4);
        Jugar(7.5f);
        // Putting every piece back where it started is the winning state.
        foreach (var mueble in antes) mueble.Key.transform.position = mueble.Value;
        Tecla(KeyCode.Return, true);
        Tecla(KeyCode.Return, false);
        Jugar(1);
        Assert.Contains("CORRECTO", Program.Vista());
        Jugar(1.5f);
        var rooms = Object.FindObjectsOfType<GeneratedRoom>().Select(r => r.transform.position).ToArray();
        Assert.Equal(2, rooms.Length);
        // The two rooms are one step apart on a single axis, so their x and y gaps add up to 8.
        Assert.Equal(8, Math.Abs(rooms[1].x - rooms[0].x) + Math.Abs(rooms[1].y - rooms[0].y));
        var camara = Camera_Control.CC.GetComponent<Camera>();
        Assert.Equal((Vector2)((rooms[0] + rooms[1]) * .5f), (Vector2)camara.transform.position);
        // Each room reaches 4 units from its centre, and that must fit within orthographicSize up
        // and down and within orthographicSize times aspect sideways.
        Assert.All(rooms, r => Assert.True(Math.Abs(r.y - camara.transform.position.y) + 4 <= camara.orthographicSize
            && Math.Abs(r.x - camara.transform.position.x) + 4 <= camara.orthographicSize * camara.aspect));
        Vector3 jugador = Jugador;
        // The player must not move at this point.
        Caminar(1, 1, .5f);
        Assert.Equal(jugador, Jugador);
    }

    [Fact]
    public void ConAlgoFueraDeLugarFallaYElJuegoEmpiezaDeNuevo()
    {
        // No piece is put back here, so the check is expected to fail.
        Empezar(5);
        var juego = GameManager.GM;
        Jugar(7.5f);
        Tecla(KeyCode.Return, true);
        Tecla(KeyCode.Return, false);
        Jugar(1);
        Assert.Contains("FALLASTE", Program.Vista());
        Jugar(2);
        // A new GameManager.GM shows the game restarted, and it is back to a single room.
        Assert.NotSame(juego, GameManager.GM);
        Assert.Single(Object.FindObjectsOfType<GeneratedRoom>());
    }

    [Fact]
    public void CompararResultados_DosDelMismoTipoPuedenCambiarseDeOtroTipoOCorridoEsError()
    {
        var antes = Empezar(6);
        Jugar(7.5f);
        foreach (var mueble in antes) mueble.Key.transform.position = mueble.Value;
        Assert.True(FurniManager.FM.CompararResultados());
        // First throws if no type has two pieces, so seed 6 has to produce such a pair.
        var par = antes.Keys.GroupBy(m => m.furni.indiceEnLaLista).First(tipo => tipo.Count() > 1).ToArray();
        (par[0].transform.position, par[1].transform.position) = (par[1].transform.position, par[0].transform.position);
        Assert.True(FurniManager.FM.CompararResultados());
        var otro = antes.Keys.First(m => m.furni.indiceEnLaLista != par[0].furni.indiceEnLaLista);
        (par[0].transform.position, otro.transform.position) = (otro.transform.position, par[0].transform.position);
        Assert.False(FurniManager.FM.CompararResultados());
        (par[0].transform.position, otro.transform.position) = (otro.transform.position, par[0].transform.position);
        // Moves the piece one unit toward the middle row, off its place.
        par[0].transform.position += new Vector3(0, par[0].transform.position.y > 0 ? -1 : 1, 0);
        Assert.False(FurniManager.FM.CompararResultados());
    }

    [Theory, InlineData("CORRECTO"), InlineData("FALLASTE")]
    public void TestFlowDesdeElInspectorHaceElFlujoDeLaPantalla(string nombre)
    {
        Empezar(7);
        var pantalla = Object.FindObjectsOfType<SisyphusUiBehavior>().Single(p => p.gameObject.name == nombre);
        pantalla.transform.position = new Vector3(0, 5, 0); // el padre corrido: lo local no es lo del mundo
        // Records each child of the screen with its starting local y.
        var cajas = Object.FindObjectsOfType<Transform>().Where(t => t.parent == pantalla.transform).ToDictionary(t => t, t => t.localPosition.y);
        Program.Inspeccionar(pantalla);
        // 125 frames are 2.5 seconds, during which each child must stay within 1.01 of its
        // starting local y, and the screen's name must show by frame 50.
        for (int frame = 1; frame <= 125; frame++)
        {
            PlayerLoop.Frame(.02f);
            Assert.All(cajas, caja => Assert.InRange(caja.Key.localPosition.y - caja.Value, -1.01f, 1.01f));
            if (frame == 50) Assert.Contains(nombre, Program.Vista());
        }
        // The flow must have logged done! by the end.
        Assert.Contains("done!", Debug.console);
    }
}
