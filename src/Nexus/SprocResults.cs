using System.Data.Common;

namespace Nexus.Database.Helper;

/// <summary>
/// The reader of a stored-procedure call, read into row objects.
/// </summary>
public class SprocResults(DbDataReader reader)
{
    private readonly DbDataReader _reader = reader;

    /// <summary>
    /// Reads each row of the current result set into a new T, matching columns to properties by
    /// name, case-insensitively; DBNull gives null, or the default of a value type.
    /// </summary>
    public IList<T> ReadToList<T>() where T : new()
    {
        var writable = typeof(T).GetProperties().Where(p => p.CanWrite).ToList();
        var properties = new Dictionary<int, (System.Reflection.PropertyInfo Property, Type Type)>();
        for (var i = 0; i < _reader.FieldCount; i++)
        {
            var property = writable.FirstOrDefault(p => string.Equals(p.Name, _reader.GetName(i), StringComparison.OrdinalIgnoreCase));
            if (property != null)
            {
                properties[i] = (property, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
        }

        var rows = new List<T>();
        while (_reader.Read())
        {
            var row = new T();
            foreach (var (ordinal, (property, type)) in properties)
            {
                property.SetValue(row, _reader.IsDBNull(ordinal) ? null : Convert.ChangeType(_reader.GetValue(ordinal), type));
            }
            rows.Add(row);
        }
        return rows;
    }
}
