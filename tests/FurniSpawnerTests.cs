/*
 * Checks how FurniSpawner builds furniture rooms on a six-by-six tile grid. One test turns a
 * Furniture shape a quarter at a time and checks that four turns give back the original shape. The
 * other seeds Random, boots the player loop with a spawner and generates nine rooms in a row. Each
 * room must take a new cell, keep each piece on the wall its rotation picks, have no overlaps,
 * score at least 8 and leave the tiles by each open door empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FurniSpawnerTests
{
    [Fact]
    public void RotateTurnsTheShapeAQuarterAndFourTurnsGiveItBack()
    {
        var original = new bool[,] { { true, false, false }, { true, true, true } };
        var furniture = new Furniture("L", original, 4, false);

        furniture.Rotate();
        Assert.Equal(1, furniture.rotation);
        Assert.Equal(new[] { 3, 2 }, new[] { furniture.shape.GetLength(0), furniture.shape.GetLength(1) });
        // Cell [i, j] takes the old [j, 2 - i], which is a quarter turn counterclockwise as the
        // array reads, so [0, 0] gets the old [0, 2], which is false.
        Assert.Equal(new bool[,] { { false, true }, { false, true }, { true, true } }, furniture.shape);

        for (int i = 0; i < 3; i++) furniture.Rotate();
        Assert.Equal(0, furniture.rotation);
        Assert.Equal(original, furniture.shape);
    }

    [Fact]
    public void RoomsAreLaidAlongTheWallsWithoutOverlapsEachInItsOwnCellWithItsDoorsFree()
    {
        Random.InitState(746);
        PlayerLoop.Boot(() => new GameObject().AddComponent<FurniSpawner>());
        PlayerLoop.Frame(.02f);
        var spawner = Object.FindObjectsOfType<FurniSpawner>()[0];

        var celdas = new HashSet<(int, int)>();
        var puertas = new[] { (0, 2), (0, 3), (2, 5), (3, 5), (5, 2), (5, 3), (2, 0), (3, 0) };
        for (int r = 0; r < 9; r++)
        {
            // It runs on a worker with a time limit, so a generation that never ends fails the
            // test rather than stalling it.
            var generar = Task.Run(spawner.GenerateRoom);
            Assert.True(generar.Wait(5000)); // siempre queda una celda por abrir
            FurniRoom room = generar.Result;
            Assert.True(celdas.Add((room.Coordinate[0], room.Coordinate[1])));
            var ocupadas = new HashSet<(int, int)>();
            int score = 0;
            foreach (var item in room.Items)
            {
                int filas = item.furniture.shape.GetLength(0), columnas = item.furniture.shape.GetLength(1);
                int fila = item.position[0], columna = item.position[1];
                // Rotation 0 to 3 names the wall the piece must touch: top row, right column,
                // bottom row, left column.
                Assert.True(new[] { fila == 0, columna + columnas == 6, fila + filas == 6, columna == 0 }[item.furniture.rotation]);
                for (int i = 0; i < filas; i++)
                    for (int j = 0; j < columnas; j++)
                        Assert.True(ocupadas.Add((fila + i, columna + j)));
                score += item.furniture.score;
            }
            Assert.True(score >= 8);
            // Door d owns puertas[2d] and puertas[2d + 1], the two middle tiles on its side.
            Assert.DoesNotContain(ocupadas, baldosa => Enumerable.Range(0, 8).Any(p => room.Doors[p / 2] && puertas[p] == baldosa));
            if (r == 0) Assert.Equal(new[] { true, true, true, true }, room.Doors);
        }
    }
}
