// Stand-in for what sqlite-net-pcl lacks of the vendored SQLite4Unity3d library (an encryption-enabled build): the UseOriginal switch and EnterAndChangePassword. No cipher library is on this machine, so nothing is encrypted.
namespace SQLite
{
    public static class SQLite4Unity3dExtensions
    {
        extension(SQLite3)
        {
            /// <summary>Chose between the original and the encrypting native library; ignored, as there is one library.</summary>
            public static bool UseOriginal
            {
                set { }
            }
        }

        extension(SQLiteConnection c)
        {
            /// <summary>Would re-key the database from oldPassword to newPassword; without a cipher library it changes nothing and returns false.</summary>
            public bool EnterAndChangePassword(string oldPassword, string newPassword)
            {
                return false;
            }
        }
    }
}
