using System.Collections.Generic;

public class FurniRoom
{
    public int[] Coordinate { get; }
    public List<ArrangementMap> Items { get; }
    public bool[] Doors { get; } //0 = arriba, 1 = derecha, 2 = abajo, 3 = izquierda

    public FurniRoom(int[] coordinate, List<ArrangementMap> items, bool[] doors)
    {
        Coordinate = coordinate;
        Items = items;
        Doors = doors;
    }
}
