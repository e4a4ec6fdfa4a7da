using System.Collections.Specialized;

namespace Newtonsoft.Json.ObservableSupport
{
#if !CF && !COREFX
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }
#endif
}
