using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;
using System.Linq.Expressions;
namespace ZALDARO
{
    
    public sealed class DaoAssignment_x_profile:BaseDAO<ZALDARO.Assignment_x_profile_BE>
    {
        public DaoAssignment_x_profile():base(null, true, false)
        {
        }
        
        //Default DAO methods. 
        
        /// <summary>
        /// Devuelve una lista completa de todas las assignments que respondió un perfil, pasando el id del perfil.
        /// </summary>
        
        public List<ZALDARO.Assignment_x_profile_BE> dbo_Select_ByProfileId(int id_profile){
            // Returns an empty list, not null, when the profile has no answers.
            return GenericConnection((dao)=>{return new List<ZALDARO.Assignment_x_profile_BE>(dao.Connection.Table<ZALDARO.Assignment_x_profile_BE>().Where(x=>x.Id_profile == id_profile));});}
        
        /// <summary>
        /// Guarda la respuesta de un profile a una assignment, si es que ya no existe. Como chequea primero buscando si existe, no sirve como update: si la row ya existe no se actualiza, simplemente se interpreta que ya existe y no se hace nada.
        /// </summary>
        
        public Boolean dbo_SafeInsert(int id_assignment, int id_profile, DateTime created){
            // Returns true without writing when a row for this assignment and profile already
            // exists, so a caller cannot tell "already stored" from "inserted now". An existing
            // row keeps its old Created value. Find followed by Insert is two separate statements,
            // so a duplicate is only avoided if no other writer inserts between them.
            return GenericConnection((dao)=>{var _Assignment_x_profileBE = dao.Connection.Find<ZALDARO.Assignment_x_profile_BE>(x=>x.Id_assignment == id_assignment && x.Id_profile == id_profile); if(_Assignment_x_profileBE != null) return true; _Assignment_x_profileBE = new ZALDARO.Assignment_x_profile_BE();_Assignment_x_profileBE.Id_assignment = id_assignment;_Assignment_x_profileBE.Id_profile = id_profile;_Assignment_x_profileBE.Created = created; return dao.Connection.Insert(_Assignment_x_profileBE) != 0;});}
        
        /// <summary>
        /// Elimina todas las respuestas de un profile, pasando el id del perfil.
        /// </summary>
        
        public Boolean dbo_Delete_ByProfileId(int id_profile){
            // True only when at least one row was removed; a profile with no answers gives false
            // even though nothing failed.
            return GenericConnection((dao)=>{return dao.Connection.Table<ZALDARO.Assignment_x_profile_BE>().Delete(x=>x.Id_profile == id_profile) >0;});}
    }
}
