using System.Collections.Generic;
using SQLite;
using DRAVIVIA;

/// <summary>
/// Links between the classroom and the assignments it holds.
/// </summary>
public class DaoAssignment_x_classroom : BaseDAO<Assignment_x_classroom_BE> {
    public DaoAssignment_x_classroom() : base(null, true, false) { }

    public List<Assignment_x_classroom_BE> dbo_Select_ByClassroomId(int classroomId)
    {
        return GenericConnection((DataService dao) =>
            new List<Assignment_x_classroom_BE>(dao.Connection.Table<Assignment_x_classroom_BE>().Where(x => x.id_classroom == classroomId)), "SelectByClassroomId");
    }

    public bool dbo_Exist(int classroomId, int assignmentId)
    {
        return GenericConnection((DataService dao) =>
            dao.Connection.Table<Assignment_x_classroom_BE>().Count(x => x.id_classroom == classroomId && x.id_assignment == assignmentId) > 0, "Exist");
    }

    /// <summary>
    /// Adds the link only when the classroom does not hold the assignment yet.
    /// </summary>
    public bool dbo_SafeInsert(int classroomId, int assignmentId)
    {
        if (dbo_Exist(classroomId, assignmentId))
            return false;

        return dbo_Insert(new Assignment_x_classroom_BE { id_classroom = classroomId, id_assignment = assignmentId, created = System.DateTime.Now, modified = System.DateTime.Now });
    }
}
