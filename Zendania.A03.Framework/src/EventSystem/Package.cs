/*
 * Carries one message between programs: the sending ProgramKey, the event id, an optional payload
 * in DataObject, and the addressed keys. Provider.Trigger broadcasts any package whose Listeners
 * is null, which both shorter constructors produce, and otherwise delivers it to each listed key.
 */
namespace Zendania.A03.Framework.EventSystem
{
    public class Package
    {
        public ProgramKey Sender;
        public ProgramKey[] Listeners;
        public ZendaniaEvent ZendaniaEvent;
        public object DataObject;

        public Package(ProgramKey sender, ZendaniaEvent zendaniaEvent)
        {
            Sender = sender;
            Listeners = null;
            ZendaniaEvent = zendaniaEvent;
            DataObject = null;
        }

        public Package(ProgramKey sender, ZendaniaEvent zendaniaEvent, object dataObject)
        {
            Sender = sender;
            Listeners = null;
            ZendaniaEvent = zendaniaEvent;
            DataObject = dataObject;
        }

        public Package(ProgramKey sender, ProgramKey[] listeners, ZendaniaEvent zendaniaEvent, object dataObject)
        {
            Sender = sender;
            Listeners = listeners;
            ZendaniaEvent = zendaniaEvent;
            DataObject = dataObject;
        }
    }
}
