/*
 * Generic grid kept as a flat list of Cell objects. Both indices wrap around the edges, so leaving
 * one side re-enters from the opposite side. Cell holds one element and links to its four
 * neighbours.
 */
using System;
using System.Collections.Generic;

public class Toroid<T> where T : class {

    #region Constant

    /// <summary>
    /// Order in which cells fill the grid: along rows first or along columns first.
    /// </summary>
    public enum FillMethod { ROWS_FIRST, COLUMNS_FIRST };

    #endregion

    #region Properties

    public List<Cell<T>> ToroidList; 

    #endregion
    #region Constructors

    public Toroid(int maxLength = 0, int maxWidth = 0, FillMethod fillMethod = FillMethod.ROWS_FIRST, bool allowResize = false)
    {

    } 
    #endregion

    public void Add(Cell<T> newCell)
    {
        switch(_fillMethod)
        {
            case FillMethod.ROWS_FIRST:
                {
                    throw new Exception("Not Implemented yet.");
                }
            case FillMethod.COLUMNS_FIRST:
                {
                    throw new Exception("Not Implemented yet.");
                }
        }
        throw new Exception("Not Implemented yet.");
    }

    public bool IsFull
    {
        get
        {
            // A grid of length 3 and width 4 is full at 12 cells.
            return ToroidList.Count == _maxLength * _maxWidth;
        }
    }

    public Cell<T> this[int i, int j]
    {
        get
        {
            // Flat index is row-major, with both coordinates wrapped to the grid size.
            return ToroidList[Index(i, j)];
        }
        set
        {
            ToroidList[Index(i, j)] = value;
        }
    }

    /// <summary>
    /// With length 3 and width 4, (-1, 5) gives row 2 and column 1, so index 2 × 4 + 1 = 9.
    /// </summary>
    private int Index(int i, int j)
    {
        // Adding the size before the second modulo keeps negative indices in range, since C# %
        // keeps the dividend's sign.
        int row = ((i % _maxLength) + _maxLength) % _maxLength;
        int col = ((j % _maxWidth) + _maxWidth) % _maxWidth;
        return row * _maxWidth + col;
    }

    #region Auxiliary Members

    int _maxLength;
    int _maxWidth;
    bool _allowResize;
    FillMethod _fillMethod;
    #endregion
}

public class Cell<T> where T : class
{
    #region Constructors
    /// <summary>
    /// A null element is allowed, and IsNull reports it.
    /// </summary>
    public Cell(T element = null)
    {
        Element = element;
    }
    #endregion
    #region Properties

    /// <summary>
    /// Cell's neighbourhood, as a von Neumann neighbourhood.
    /// </summary>
    public Cell<T> Up { get; private set; }
    public Cell<T> Down { get; private set; }
    public Cell<T> Left { get; private set; }
    public Cell<T> Right { get; private set; }

    public T Element { get; private set; }

    public bool IsNull
    {
        get
        {
            return (Element == null);
        }
    }

    #endregion
}
