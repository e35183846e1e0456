/*
 * Lays out a grid of rooms one at a time and fills each 6x6 room with furniture. availablePos is
 * the shared frontier of room slots. GenerateRoom takes an unbuilt slot at random, picks its doors
 * with GenerateExtraDoors and adds a slot for each new neighbour behind an open door. It then
 * places random catalogue pieces with TryToFitFurniture until their scores reach scoreLimit.
 * Placement reads and writes emptyTiles, which GenerateRoom rebuilds first, so CheckIfShapeFit and
 * SetFurniture only work inside a GenerateRoom call. Start must run before the first room, because
 * it seeds the origin slot and the catalogue.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurniSpawner : MonoBehaviour
{
    /// <summary>
    /// Catalogue of pieces. Entries are reused for every room and keep the rotation they were left
    /// in.
    /// </summary>
    private List<Furniture> furnitures;
    /// <summary>
    /// Each entry is a 2x2 array. Row 0 holds the grid coordinate (x, y). Row 1 holds the door that
    /// must be open, then a flag that is set to 1 once the room is built.
    /// </summary>
    private List<int[,]> availablePos;

    /// <summary>
    /// Counts slots that are queued but not built. It is never assigned, so it starts at 0.
    /// </summary>
    private int posibleRooms;

    private List<ArrangementMap> items;
    /// <summary>
    /// Indexed [row, column] with row 0 at the top. true means the tile is still free.
    /// </summary>
    private bool[,] emptyTiles;

    int roomSize = 6;
    [SerializeField]int scoreLimit = 8;

    void Start()
    {
        furnitures = new List<Furniture>();
        availablePos = new List<int[,]>();

        // The integer Random.Range excludes its maximum, so the origin room's required door is 0
        // to 3.
        availablePos.Add(new int[2,2] { { 0, 0 }, { Random.Range(0, 4), 0 } });

        GenerateFurnitures();
    }

    public FurniRoom GenerateRoom()
    {
        int score = 0;

        // Rerolls until it hits a slot whose built flag is still 0.
        int indexRandom = Random.Range(0, availablePos.Count);

        //Para que no pisen sobre lo mismo
        while (availablePos[indexRandom][1,1] == 1)
        {
            indexRandom = Random.Range(0, availablePos.Count);
        }

        int[] actualCoord = new int[2];
        actualCoord[0] = availablePos[indexRandom][0, 0];
        actualCoord[1] = availablePos[indexRandom][0, 1];

        // This is the door facing the room that queued this slot.
        int garanteedDoor = availablePos[indexRandom][1, 0];
        availablePos[indexRandom][1, 1] = 1;
        // On the first call this drops 0 to -1, so GenerateExtraDoors takes its all-doors branch.
        posibleRooms--;

        bool[] doors = GenerateExtraDoors(garanteedDoor);

        items = new List<ArrangementMap>();
        emptyTiles = new bool[roomSize, roomSize];
        for (int i = 0; i < roomSize; i++)
        {
            for (int j = 0; j < roomSize; j++)
            {
                emptyTiles[i, j] = true;
            }
        }

        // Door indices are 0 up (y+1), 1 right (x+1), 2 down (y-1) and 3 left (x-1). The
        // neighbour's required door is the opposite one, (i+2)%4. The two middle tiles of that
        // wall are blocked so no furniture covers the doorway.
        for (int i = 0; i < doors.Length; i++)
        {
            if (doors[i])
            {
                switch (i)
                {
                    case 0:
                        // CheckIfTileIsFree compares against every slot, built or not, so a
                        // coordinate is queued only once. The door and its blocked tiles are set
                        // either way.
                        if (CheckIfTileIsFree(new int[2, 2] { { actualCoord[0], actualCoord[1] + 1 }, { 2, 0 } }))
                        {
                            posibleRooms++;
                            availablePos.Add(new int[2, 2] { { actualCoord[0], actualCoord[1] + 1 }, { 2, 0 } });
                        }
                        emptyTiles[0, 2] = false;
                        emptyTiles[0, 3] = false;
                        break;
                    case 1:
                        if (CheckIfTileIsFree(new int[2, 2] { { actualCoord[0] + 1, actualCoord[1]}, { 3, 0 } }))
                        {
                            posibleRooms++;
                            availablePos.Add(new int[2, 2] { { actualCoord[0] + 1, actualCoord[1] }, { 3, 0 } });
                        }
                        emptyTiles[2, 5] = false;
                        emptyTiles[3, 5] = false;
                        break;
                    case 2:
                        if (CheckIfTileIsFree(new int[2, 2] { { actualCoord[0], actualCoord[1] - 1 }, { 0, 0 } }))
                        {
                            posibleRooms++;
                            availablePos.Add(new int[2, 2] { { actualCoord[0], actualCoord[1] - 1 }, { 0, 0 } });
                        }
                        emptyTiles[5, 2] = false;
                        emptyTiles[5, 3] = false;
                        break;
                    case 3:
                        if (CheckIfTileIsFree(new int[2, 2] { { actualCoord[0] - 1, actualCoord[1] }, { 1, 0 } }))
                        {
                            posibleRooms++;
                            availablePos.Add(new int[2, 2] { { actualCoord[0] - 1, actualCoord[1] }, { 1, 0 } });
                        }
                        emptyTiles[2, 0] = false;
                        emptyTiles[3, 0] = false;
                        break;
                    default:
                        break;
                }
            }
        }

        // A failed fit adds nothing, and drawing continues. With the default limit of 8, this
        // takes eight 1x1 pieces, or fewer if the 2-point piece is among them.
        while (score < scoreLimit)
        {
            indexRandom = Random.Range(0, furnitures.Count);
            // Stored on the piece so the placed copy can look up its prefab by this index in
            // ListaFurnituresPrefs.
            furnitures[indexRandom].indiceEnLaLista = indexRandom;

            if (TryToFitFurniture(furnitures[indexRandom]))
            {
                score += furnitures[indexRandom].score;
            }
        }

        return new FurniRoom(actualCoord, items, doors);
    }

    /// <summary>
    /// Returns false if any frontier entry already has this coordinate. Row 1 of pos is not read.
    /// </summary>
    bool CheckIfTileIsFree(int[,] pos)
    {
        for (int i = 0; i < availablePos.Count; i++)
        {
            if (availablePos[i][0,0] == pos[0, 0] && availablePos[i][0,1] == pos[0,1])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Turns the piece by a random amount, then tries placements against walls or corners. Returns
    /// true on the first fit, which is recorded by SetFurniture. On failure the catalogue entry is
    /// left rotated.
    /// </summary>
    bool TryToFitFurniture(Furniture furniture)
    {
        //Rotar entre 0 y 3. 0 es arriba, siguientes a la derecha
        int rotRandom = Random.Range(0, 5);
        for (int i = 0; i < rotRandom; i++)
        {
            furniture.Rotate();
        }

        // A corner piece has one slot per rotation: 0 top-left, 1 top-right, 2 bottom-right, 3
        // bottom-left. The origin is chosen so the far edge touches the wall. For example, width 2
        // at rotation 1 starts at column 5-(2-1)=4 and covers columns 4 to 5.
        if (furniture.corner)
        {
            //Necesitamos una versión de todos los estados en el caso de que sea esquinero
            //Intentar cada versión
            for (int rot = 0; rot < 5; rot++)
            {
                switch (furniture.rotation)
                {
                    case 0:
                        if (CheckIfShapeFit(furniture, new int[2] { 0, 0 }))
                        {
                            SetFurniture(furniture, new int[2] { 0, 0 });
                            return true;
                        }
                        break;
                    case 1:
                        if (CheckIfShapeFit(furniture, new int[2] { 0, 5 - (furniture.shape.GetLength(1) - 1) }))
                        {
                            SetFurniture(furniture, new int[2] { 0, 5 - (furniture.shape.GetLength(1) - 1) });
                            return true;
                        }
                        break;
                    case 2:
                        if (CheckIfShapeFit(furniture, new int[2] { 5 - (furniture.shape.GetLength(0) - 1), 5 - (furniture.shape.GetLength(1) - 1) }))
                        {
                            SetFurniture(furniture, new int[2] { 5 - (furniture.shape.GetLength(0) - 1), 5 - (furniture.shape.GetLength(1) - 1) });
                            return true;
                        }
                        break;
                    case 3:
                        if (CheckIfShapeFit(furniture, new int[2] { 5 - (furniture.shape.GetLength(0) - 1), 0 }))
                        {
                            SetFurniture(furniture, new int[2] { 5 - (furniture.shape.GetLength(0) - 1), 0 });
                            return true;
                        }
                        break;
                    default:
                        break;
                }

                furniture.Rotate();
            }
        }
        else
        {
            //Intentar cada versión
            for (int rot = 0; rot < 5; rot++)
            {
                switch (furniture.rotation)
                {
                    case 0:
                        for (int pos = 0; pos < (roomSize - furniture.shape.GetLength(1)) + 1; pos++)
                        {
                            if (CheckIfShapeFit(furniture, new int[2] { 0, pos }))
                            {
                                SetFurniture(furniture, new int[2] { 0, pos });
                                return true;
                            }
                        }
                        break;
                    case 1:
                        for (int pos = 0; pos < (roomSize - furniture.shape.GetLength(0)) + 1; pos++)
                        {
                            if (CheckIfShapeFit(furniture, new int[2] { pos, 5 - (furniture.shape.GetLength(1) - 1) }))
                            {
                                SetFurniture(furniture, new int[2] { pos, 5 - (furniture.shape.GetLength(1) - 1) });
                                return true;
                            }
                        }
                        break;
                    case 2:
                        for (int pos = 0; pos < (roomSize - furniture.shape.GetLength(1)) + 1; pos++)
                        {
                            if (CheckIfShapeFit(furniture, new int[2] { 5 - (furniture.shape.GetLength(0) - 1), pos }))
                            {
                                SetFurniture(furniture, new int[2] { 5 - (furniture.shape.GetLength(0) - 1), pos });
                                return true;
                            }
                        }
                        break;
                    case 3:
                        for (int pos = 0; pos < (roomSize - furniture.shape.GetLength(0)) + 1; pos++)
                        {
                            if (CheckIfShapeFit(furniture, new int[2] { pos, 0 }))
                            {
                                SetFurniture(furniture, new int[2] { pos, 0 });
                                return true;
                            }
                        }
                        break;
                    default:
                        break;
                }

                furniture.Rotate();
            }
        }

        return false;
    }

    /// <summary>
    /// Claims the whole bounding rectangle of the shape. It stores a copy, so later turns of the
    /// catalogue entry don't change what was placed. pos is kept by reference, and every caller
    /// builds a new array for it.
    /// </summary>
    void SetFurniture(Furniture furniture, int[] pos)
    {
        for (int i = 0; i < furniture.shape.GetLength(0); i++)
        {
            for (int j = 0; j < furniture.shape.GetLength(1); j++)
            {
                emptyTiles[pos[0] + i, pos[1] + j] = false;
            }
        }
        ArrangementMap map;
        map = new ArrangementMap();

        //Tuve varios problemas con rotaciones y demás cosas ya que estaba igualando las variables y no les quitaba el puntero.
        //Recurrí a gooogle para saber como resolverlo
        map.furniture = new Furniture(furniture);
        map.position = pos;
        items.Add(map);
    }

    /// <summary>
    /// Tests every cell of the bounding rectangle, including cells that are false in the shape.
    /// Callers must keep pos plus the size inside 6x6, or the array index throws.
    /// </summary>
    bool CheckIfShapeFit(Furniture furniture, int[] pos)
    {
        for (int i = 0; i < furniture.shape.GetLength(0); i++)
        {
            for (int j = 0; j < furniture.shape.GetLength(1); j++)
            {
                if (!emptyTiles[pos[0] + i, pos[1] + j])
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Opens the required door, then adds more by one roll of rand. Below 0.1, or when at most one
    /// slot is pending, all four doors open. From 0.1 to below 0.4, three doors open. From 0.4 to
    /// below 0.98, two open. Otherwise only the required door opens.
    /// </summary>
    bool[] GenerateExtraDoors(int garanteedDoor)
    {
        bool[] doors = new bool[4];
        for (int i = 0; i < doors.Length; i++)
        {
            doors[i] = false;
        }

        doors[garanteedDoor] = true;

        int next = Random.Range(0, 4);
        float rand = Random.Range(0f, 1f);
        if (rand < .1f || posibleRooms <= 1)
        {
            for (int i = 0; i < doors.Length; i++)
            {
                doors[i] = true;
            }
        }
        else if (rand < .98f)
        {
            // Rerolls until it picks a door other than the required one.
            while (next == garanteedDoor)
            {
                next = Random.Range(0, 4);
            }
            doors[next] = true;

            //Con poca chance, puede que se genere 3 puertas
            if (rand < .4f)
            {
                // next still points at an open door here, so this rerolls until it finds a closed
                // one.
                while (doors[next])
                {
                    next = Random.Range(0, 4);
                }
                doors[next] = true;
            }
        }

        return doors;
    }

    /// <summary>
    /// List order matters: each index is the prefab index used by ListaFurnituresPrefs.
    /// </summary>
    void GenerateFurnitures()
    {
        //string p_name, bool[,] p_shape, int p_score, bool p_corner
        furnitures.Add(new Furniture("Sillon 1 plaza", new bool[,] { { true } }, 1, false));
        furnitures.Add(new Furniture("TV con mueble", new bool[,] { { true } }, 1, false));
        furnitures.Add(new Furniture("Maceta con planta", new bool[,] { { true } }, 1, false));
        furnitures.Add(new Furniture("Gato", new bool[,] { { true } }, 1, false));
        furnitures.Add(new Furniture("Perro", new bool[,] { { true } }, 1, false));
        furnitures.Add(new Furniture("Emu", new bool[,] { { true } }, 1, false));
        furnitures.Add(new Furniture("Bicicleta", new bool[,] { { true, true } }, 2, false));
    }
}

/// <summary>
/// Catalogue piece: an occupancy grid, a score, a corner-only flag and a rotation step kept in step
/// with the grid by Rotate.
/// </summary>
public class Furniture
{
    public bool[,] shape;
    public string name;
    public int score;
    public bool corner;
    /// <summary>
    /// Stays within 0 to 3. Rotate wraps it back to 0.
    /// </summary>
    public int rotation;
    public int indiceEnLaLista;
    //0 = arriba, 1 = derecha, 2 = abajo, 3 = izquierda
    //Mirando el array el array + y +  x es hacia abajo y hacia la derecha

    public Furniture(string f_name, bool[,] f_shape, int f_score, bool f_corner)
    {
       shape = f_shape;
       name = f_name;
       score = f_score;
       corner = f_corner;
    }

    /// <summary>
    /// The shape array is shared with the source. Rotate assigns a new array rather than editing
    /// it, so turning one object leaves the other as it was.
    /// </summary>
    public Furniture(Furniture copy)
    {
        this.shape = copy.shape;
        this.name = copy.name;
        this.score = copy.score;
        this.corner = copy.corner;
        this.rotation = copy.rotation;
        this.indiceEnLaLista = copy.indiceEnLaLista;
    }

    /// <summary>
    /// Advances rotation and turns the grid. Row X of the new grid is old column (columns-1-X). For
    /// example, {{a,b}} becomes {{b},{a}}.
    /// </summary>
    public void Rotate()
    {
        rotation++;
        if (rotation >= 4)
        {
            rotation = 0;
        }

        bool[,] newShape = new bool[shape.GetLength(1), shape.GetLength(0)];

        int Y;
        int X = 0;
        for (int inverseI = shape.GetLength(1) - 1; inverseI >= 0; inverseI--)
        {
            Y = 0;
            for (int j = 0; j < shape.GetLength(0); j++)
            {
                newShape[X, Y] = shape[j, inverseI];
                Y++;
            }

            X++;
        }

        shape = newShape;
    }
}
