// Stand-in for Firebase: the namespaces that AndroidSharer imports. Nothing of theirs is called.
namespace Firebase.Auth { }

namespace Firebase.Storage { }
