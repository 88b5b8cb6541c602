using System;
using UnityEngine;

public class DataClass
{
    public DataClass()
    {

    }
}

/// <summary>
/// clas sa kojom se pune podaci o cuvanim modelima
/// ako se model ne sacuva u njega se ne upisuje ni jedna vrednost
/// iniciajlno se ne upisuje nista sem samog datuma za proveru aktivnosti
/// </summary>
public class SaveItem
{
    public int indexName;
    public string userName;
    public DateTime date;

    /// <summary>
    /// The default date of 2000-01-01 marks a slot that was never saved.
    /// </summary>
    public SaveItem()
    {
        date = new DateTime(2000, 1, 1);
    }

    public SaveItem(int index, string user, DateTime d)
    {
        indexName = index;
        userName = user;
        date = d;
    }
}

public struct Point
{
    public int x;
    public int y;

    public Point(int px, int py)
    {
        x = px;
        y = py;
    }
}
