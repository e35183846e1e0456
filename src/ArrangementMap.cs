using UnityEngine;

/// <summary>
/// Pairs a placed furniture copy with its top-left tile, as [row, column].
/// </summary>
public struct ArrangementMap
{
    public Furniture furniture;
    public int[] position; // Guarda la posición donde comienza el objeto o la esquina superior izquierda

    //Con posición [2,5] El objeto está centrado a la derecha.
}
