// Namespaces that src files import but that supply nothing they use.
namespace EmptyKeys.UserInterface.Core
{
}

namespace EmptyKeys.UserInterface.Generated
{
}

namespace EmptyKeys.UserInterface.Panels
{
}

namespace EmptyKeys.UserInterface.Mathematics
{
}
