namespace ELLEDEX
{

    /// <summary>
    /// Implementers return their data as a single string through CsvData.
    /// </summary>
    public interface ICsvData
    {
        string CsvData();
    }

}
