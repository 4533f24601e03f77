/*
 * Base class whose ToString lists its type name and each public property with its value, found
 * through reflection.
 */
using System;
using System.Text;
using System.Reflection;

public abstract class Stringnable
{
    public override string ToString()
    {
		PropertyInfo[] properties = GetType().GetProperties();
		// The comparison puts a property named exactly id before the one it is compared with and
		// treats all other pairs as equal.
		Array.Sort(properties, delegate(PropertyInfo a, PropertyInfo b) {
			return a.Name == "id" ? -1 : 0;
		});
        StringBuilder sb = new StringBuilder("[" + GetType().Name + ": ");

        for (int index = 0; index < properties.Length; ++index)
        {
            sb.Append(properties[index].Name + "=" + properties[index].GetValue(this, null) + ", ");
        }

        // Removes the trailing ", ". Example: "[Item: id=5, count=2]". With no properties the
        // result is "[Item: ]".
        return (properties.Length > 0 ? sb.Remove(sb.Length - 2, 2) : sb) + "]";
    }

}
