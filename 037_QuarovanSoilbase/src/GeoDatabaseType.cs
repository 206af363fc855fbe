namespace Quarovan.Soilbase
{
    /// <summary>
    /// The engine of a soil database file: Access (.mdb, through Jet) or Firebird (.fdb, .gdb).
    /// </summary>
    public enum GeoDatabaseType
    {
        Access,
        Firebird
    }
}
