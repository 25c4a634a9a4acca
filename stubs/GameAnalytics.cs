// Stands in for the analytics service (outside code). The scripts import its namespace but never
// call it, so the namespace is empty.
namespace com.jungroup.gameanalytics {
}
