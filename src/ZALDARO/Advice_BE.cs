using System;
using ZALDARO;

namespace ZALDARO
{
    /// <summary>
    /// Player-era entity for advice rows; its conversion relies on the implicit operator declared
    /// on DRAVIVIA.Advice_BE.
    /// </summary>
    public class Advice_BE: MasterBE, IConvertible<DRAVIVIA.Advice_BE>
    {
        public Advice_BE()
        {
        }

        public string Description 
        { 
            get; 
            set; 
        }

        public string Grade 
        { 
            get; 
            set; 
        }

        public int Id_File 
        { 
            get; 
            set; 
        }

        public string Graphic 
        { 
            get; 
            set; 
        }

        public string title { get; set; }

        public override string ToString ()
        {
            return string.Format ("[Advice_BE: Id={0}, Grade={1}, Id_File={2}, Graphic={3}, Description={4}, Created={5}, Modified={6}, title={7}, Deleted={8}]", Id, Grade, Id_File, Graphic, Description, Created, Modified, title, Deleted);
        }

        DRAVIVIA.Advice_BE IConvertible<DRAVIVIA.Advice_BE>.Convert<K>()
        {
            // The cast calls DRAVIVIA.Advice_BE's implicit operator, which copies the fields into a
            // new object; the type parameter K is ignored.
            return (DRAVIVIA.Advice_BE)this;
        }
    }
}
