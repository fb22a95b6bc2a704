using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 20)]
[assembly: ConsortiumViewProvider]
