/*
 * One call, RecordId, takes a sample id and answers yes or no.
 */
namespace DalvaVik
{
    public interface IUWASample
    {
        bool RecordId(int sampleId);
    }
}
