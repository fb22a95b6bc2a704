using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 400)]
[assembly: ConsortiumViewModelProvider]
