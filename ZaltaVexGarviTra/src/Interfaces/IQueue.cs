/*
 * Queue contract for reference-type items, with a count, an emptiness check and clearing.
 */
namespace Zaltavex.GarviTra.Interfaces
{
    public interface IQueue<T> where T: class
    {
        bool IsEmpty { get; }
        int Count { get; }
        void Enqueue(T item);
        T Dequeue();
        void Clear();
    }
}
