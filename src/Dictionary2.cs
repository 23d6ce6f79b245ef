using System.Collections.Generic;
using System;

/// <summary>
/// This list is for storing multiple chunks, typically Keys and Values, and they occupy each their own slot
/// in the arrays.
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="U"></typeparam>
public class Dictionary2<T,U>
{
    private int _occupiedSlots =  0;
    private const int BLOCK_SIZE = 32; // The block size determines how large the jumps should be when resizing the array.
    private T[] _keys;
    public T[] Keys
    {
        get{return _keys;}
    }
    
    private U[] _values;
    /// <summary>
    /// Returns the backing arrays themselves, including unused slots past Length.
    /// </summary>
    public U[] Values
    {
        get{return _values;}
    }

    public Dictionary2()
    {
        // _blocks is already 1 at this point because field initializers run before the constructor
        // body, so the arrays start with 32 slots.
        _keys = new T[BLOCK_SIZE * _blocks];
        _values = new U[this._keys.Length];
    }
    
    private int _blocks = 1; // How many blocks that are currently in use.

    /// <summary>
    /// Gets the amount of occupied slots.
    /// </summary>
    public int Length
    {
        get { return this._occupiedSlots; }
    }

    /// <summary>
    /// Acquire the value of an index in the list.
    /// </summary>
    /// <value>Gets the Value of the specified key.</value>
    public U this[T item]
    {
        get
        {
            int index = this.IndexOf( item );
            if(index > -1)
            {
                return _values[index];
            }
            else
            {
                return default(U);
            }
        }
    }
    public void Add(T key, U value)
    {
        // The arrays grow only one block at a time, so each Add grows them by at most 32 slots.
        this.ResizeList(this._occupiedSlots + 1);
        this._keys[this._occupiedSlots] = key;
        this._values[this._occupiedSlots] = value;
        this._occupiedSlots++;
    }

    /// <summary>
    /// Removes specific item from the list.
    /// </summary>
    /// <param name="item">Item to remove.</param>
    public void Remove(T item)
    {
        // Looks up the item's slot by its hash, if there is a match,
        // removes it.
        int index = this.IndexOf(item);
        if(index < 0)
        {
            return;
        }

        this.RemoveAt(index);
    }

    public int IndexOf(T item)
    {
        int hash = item.GetHashCode();
        for(int i = 0; i < this._occupiedSlots; i++)
        {
            int hashChunk = this._keys[i].GetHashCode();
            if(hashChunk == hash && EqualityComparer<T>.Default.Equals(this._keys[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    public int IndexOfValue(U item)
    {
        int hash = item.GetHashCode();
        for(int i = 0; i < this._occupiedSlots; i++)
        {
            int hashChunk = this._values[i].GetHashCode();
            if(hashChunk == hash)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Does the List contain a specific object.
    /// </summary>
    /// <param name="item">The item to search for.</param>
    /// <returns></returns>
    public bool Contains(T item)
    {
        //If the index is greater than -1, it means we found it.
        return this.IndexOf(item) > -1;
    }

    /// <summary>
    /// Removes an item at a specific index in the list. Checks if it needs to shrink the array.
    /// </summary>
    /// <param name="index">The Index to remove at.</param>
    public void RemoveAt(int index)
    {
        // Clears out the current slot
        this._keys[index] = default(T);
        this._values[index] = default(U);

        // Flytta upp allt så att det blir stabilt.
        for(int i = index; i < this._occupiedSlots - 1; i++)
        {
            this._keys[i] = this._keys[i+1];
            this._values[i] = this._values[i+1];
            
        }
        this._keys[this._occupiedSlots - 1] = default(T);
        this._values[this._occupiedSlots - 1] = default(U);
        
        this._occupiedSlots--;
        // Shrinks by one block once the count falls a full block below capacity; for example, with
        // 64 slots the arrays go back to 32 once the count drops below 32.
        this.ResizeList(this._occupiedSlots);
    }

    public U GetFirst()
    {
        if(_occupiedSlots > 0)
        {
            return _values[0];
        }
        else
        {
            return default(U);
        }
    }

    public U GetLast()
    {
        if(_occupiedSlots > 0)
        {
            return _values[_occupiedSlots - 1];
        }
        else
        {
            return default(U);
        }
    }

    /// <summary>
    /// Resizes the current in-use array.
    /// </summary>
    /// <param name="i">The end slot.</param>
    private void ResizeList(int i)
    {
        int blockCap = _blocks*BLOCK_SIZE;
        if(i > blockCap)
        {
            //Resizes the array to fit the end index.
            this._blocks++;
            Array.Resize(ref this._keys, BLOCK_SIZE * this._blocks);
            Array.Resize(ref this._values, BLOCK_SIZE * this._blocks);
        }
        else if(i < blockCap - BLOCK_SIZE)
        {
            //Resizes the array to fit the end index.
            this._blocks--;
            Array.Resize(ref this._keys, BLOCK_SIZE * this._blocks);
            Array.Resize(ref this._values, BLOCK_SIZE * this._blocks);        }
    }
    
} 
