// The binding classes live in ComponentWrappers (the older copies in this folder are out of the build);
// the rest of the part uses them by their short names.
global using Quarovan.Standard.Forms.DExpress.ComponentWrappers;
