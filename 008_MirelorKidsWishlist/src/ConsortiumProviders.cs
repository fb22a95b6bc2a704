using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 50)]
[assembly: ConsortiumViewProvider]
