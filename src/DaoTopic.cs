/*
 * Data access for topic rows on the default database, plus a static lookup that turns a topic id
 * into its Spanish display name.
 */
using System.Linq.Expressions;
using UnityEngine;

public class DaoTopic : BaseDAO<DRAVIVIA.Topic_BE>
{
    /// <summary>
    /// Passing null selects the same default database name that the base constructor uses.
    /// </summary>
    public DaoTopic() : base(null) { }

    /// <summary>
    /// An id of 0 gives an empty string and ids 1 to 14 each give a fixed name. Any other value,
    /// negative ones included, falls through to "Variados".
    /// </summary>
    public static string GetTopicName(int idTopic)
    {
        switch (idTopic)
        {
            case 0:
                return string.Empty;
            case 1:
                return "Números Enteros";
            case 2:
                return "Números Racionales";
            case 3:
                return "Unidades Convencionales (SIU)";
            case 4:
                return "Ecuaciones";
            case 5:
                return "Inecuaciones";
            case 6:
                return "Patrones/Funciones";
            case 7:
                return "Expresiones Algebraicas";
            case 8:
                return "Polígonos";
            case 9:
                return "Sólidos";
            case 10:
                return "Ángulos";
            case 11:
                return "Plano Cartesiano";
            case 12:
                return "Muestra";
            case 13:
                return "Inferencia";
            case 14:
                return "Azar";
            default:
                return "Variados";
        }
    }
}
