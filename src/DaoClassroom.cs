/*
 * Gives Classroom_BE records the data access BaseDAO provides, adding no queries, with the base
 * constructed from null, true and false.
 */
using SQLite;
using DRAVIVIA;

#pragma warning disable 162
public class DaoClassroom : BaseDAO<Classroom_BE> {
    // *****************************************************************
    // Constructors
    // *****************************************************************
    public DaoClassroom() : base(null, true, false) { }

    // *****************************************************************
    // CUSTOM QUERIES dbo database
    // *****************************************************************
}
#pragma warning restore 162
